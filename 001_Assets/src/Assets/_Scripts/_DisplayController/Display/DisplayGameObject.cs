/*
 * Holds a character's four-layer frame animation and turns it into sprites: dress picks an outfit
 * id per layer, Action and Direction choose the clip and facing, next steps the frame on each
 * update, and draw puts the current frame on the cloth, weapon, wing and mount sprites. Clips are
 * loaded lazily through mLoader into mDressCache, indexed by layer and then by action. A layer's
 * row is dropped when its id changes, and every row is dropped when the loader changes. Only the
 * cloth layer decides the frame count and the hit area.
 */
using UnityEngine;
using GarteRel;

// 角色的身体: 衣服, 武器, 翅膀, 坐骑四层序列帧 (目录 h/ w/ ... /装扮id/动作), 当前动作, 方向和帧.
// DisplayObjectPlayer 每次更新调 next(), 渲染时调 draw() 把当前帧放进四个精灵.
public class DisplayGameObject
{
	public const int PART_CLOTH 	= 0;
	public const int PART_WEAPON 	= 1;
	public const int PART_WING 		= 2;
	public const int PART_MOUNT 	= 3;
	public const int PART_COUNT 	= 4;
	/// <summary>
	/// Actions outside 0..9 get no clip and a frame count of 1.
	/// </summary>
	public const int ACTION_COUNT 	= 10;	// Action.noAction .. Action.mount_run
	
	// 各层资源目录 (翅膀, 坐骑的目录名是猜的)
	static readonly string[] PART_PATH = { "h/", "w/", "wing/", "mount/" };
	// 没有vda数据时各动作的帧数
	static readonly int[] DEFAULT_FRAMES = { 8, 8, 8, 4, 8, 8, 4, 10, 8, 8 };
	
	public delegate bool StateDelegate();
	public delegate int GenderDelegate();
	
	public NetLoaderAnimation 	mLoader;
	public int[] 				mDress;			// 各层装扮id, <=0 没有
	public DisplayAnim[][] 		mDressCache;	// [层][动作]
	public bool 				mForceLoad;
	public bool 				mEnd;			// 一次性动作 (攻击, 施法...) 播完
	public int 					mCurrentDir;
	public int 					mCurrentFrame;
	
	public UISprite 			HpSprite;
	public tk2dSprite 			VipSprite;
	public StateDelegate 		Petrifaction;	// 石化: 动作停住
	public StateDelegate 		PlayerHide;		// 被屏蔽: 不画
	public GenderDelegate 		PlayerGender;
	
	private int mAction;
	
	public DisplayGameObject()
	{
		mDressCache = new DisplayAnim[PART_COUNT][];
		for(int i = 0; i < PART_COUNT; i++) {
			mDressCache[i] = new DisplayAnim[ACTION_COUNT];
		}
	}
	
	// 换动作从第一帧播
	public int Action
	{
		get { return mAction; }
		set {
			mAction = value;
			// Any assignment, even of the same action, restarts at frame 0 and clears mEnd.
			reset();
		}
	}
	
	public int Direction
	{
		get { return mCurrentDir; }
		// Wraps the value into 0..7: -1 gives 7, and 9 gives 1.
		set { mCurrentDir = ((value % 8) + 8) % 8; }
	}
	
	public void set_loader(NetLoaderAnimation loader)
	{
		mLoader = loader;
		// Cached clips came from the old loader, so all of them are dropped.
		ClearCache();
	}
	
	public void dress(int type, int id)
	{
		if(mDress == null) {
			mDress = new int[PART_COUNT];
		}
		if(type < 0 || type >= PART_COUNT) {
			return;
		}
		// Re-dressing with the same id keeps the cached clips.
		if(mDress[type] != id) {
			mDress[type] = id;
			mDressCache[type] = new DisplayAnim[ACTION_COUNT];
		}
	}
	
	public int isDress(int type)
	{
		if(mDress == null || type < 0 || type >= PART_COUNT) {
			return 0;
		}
		return mDress[type];
	}
	
	public void reset()
	{
		mCurrentFrame = 0;
		mEnd = false;
	}
	
	// 下一帧: 走, 跑, 站着循环 (走完由移动结束), 一次性动作播完置mEnd, 死亡停在最后一帧
	public void next()
	{
		if(Petrifaction != null && Petrifaction()) {
			return;
		}
		int count = FrameCount();
		// With 8 frames the index runs 0..7, and only at 7 does the action decide what happens
		// next.
		if(mCurrentFrame + 1 < count) {
			mCurrentFrame++;
			return;
		}
		switch(mAction) {
		case global::Action.prepare:
		case global::Action.attack:
		case global::Action.magic:
		case global::Action.injury:
			mEnd = true;
			break;
		// Death stays on its last frame without setting mEnd.
		case global::Action.die:
			break;
		default:
			mCurrentFrame = 0;
			break;
		}
	}
	
	public void draw(tk2dSprite cloth, tk2dSprite weapon, tk2dSprite wing, tk2dSprite mount, int objType)
	{
		bool hide = PlayerHide != null && PlayerHide();
		// While riding, the weapon is hidden and the mount is drawn; otherwise the mount is
		// hidden.
		bool riding = mAction == global::Action.mount_idle || mAction == global::Action.mount_run;
		DrawPart(PART_CLOTH, cloth, hide, true);
		DrawPart(PART_WEAPON, weapon, hide, !riding);
		DrawPart(PART_WING, wing, hide, true);
		DrawPart(PART_MOUNT, mount, hide, riding);
		if(HpSprite != null) {
			HpSprite.alpha = hide ? 0f : 1f;
		}
		if(VipSprite != null) {
			Color c = VipSprite.color;
			c.a = hide ? 0f : 1f;
			VipSprite.color = c;
		}
	}
	
	// 点中当前帧的图 (x, y 相对角色)
	public bool MyHitTest(int x, int y)
	{
		DisplayAnim anim = GetAnim(PART_CLOTH, mAction);
		if(anim == null || !anim.isLoaded()) {
			return false;
		}
		int id = anim.GetIndex(mCurrentDir, mCurrentFrame);
		if(id < 0) {
			return false;
		}
		int px = anim.mVDD.getPX(id);
		int py = anim.mVDD.getPy(id);
		// The right and bottom edges are exclusive: px 10 and width 20 accept x from 10 through
		// 29.
		return x >= px && x < px + anim.mVDD.getWidth(id) && y >= py && y < py + anim.mVDD.getHeight(id);
	}
	
	public void DestroyTheEnd()
	{
		ClearCache();
		mLoader = null;
		mDress = null;
		HpSprite = null;
		VipSprite = null;
		Petrifaction = null;
		PlayerHide = null;
		PlayerGender = null;
	}
	
	private void ClearCache()
	{
		for(int i = 0; i < PART_COUNT; i++) {
			mDressCache[i] = new DisplayAnim[ACTION_COUNT];
		}
	}
	
	// 没穿衣服时按性别用默认身体 (男1, 女1001, 同阴影)
	private int DressID(int part)
	{
		int id = isDress(part);
		if(part == PART_CLOTH && id <= 0 && PlayerGender != null) {
			// A gender value of 201 picks body 1001; any other value picks body 1.
			id = PlayerGender() == 201 ? 1001 : 1;
		}
		return id;
	}
	
	private DisplayAnim GetAnim(int part, int action)
	{
		if(action < 0 || action >= ACTION_COUNT) {
			return null;
		}
		DisplayAnim anim = mDressCache[part][action];
		if(anim == null) {
			int id = DressID(part);
			if(id <= 0 || mLoader == null) {
				return null;
			}
			// Cloth id 5 with action 3 loads "h/5/3".
			anim = mLoader.LoadAnim(PART_PATH[part] + id + "/" + action, false);
			mDressCache[part][action] = anim;
		}
		// The flag is only ever set here, never cleared.
		if(mForceLoad) {
			anim.mForceLoad = true;
		}
		return anim;
	}
	
	private int FrameCount()
	{
		DisplayAnim anim = GetAnim(PART_CLOTH, mAction);
		if(anim != null && anim.mFrameCount > 0) {
			return anim.mFrameCount;
		}
		// Used until the clip reports frames, so action 3 plays 4 frames meanwhile.
		return (mAction >= 0 && mAction < ACTION_COUNT) ? DEFAULT_FRAMES[mAction] : 1;
	}
	
	private void DrawPart(int part, tk2dSprite sprite, bool hide, bool visible)
	{
		if(sprite == null) {
			return;
		}
		if(hide) {
			if(sprite.gameObject.activeSelf) {
				sprite.gameObject.SetActive(false);
			}
			return;
		}
		if(!visible) {
			if(sprite.gameObject.activeSelf) {
				sprite.gameObject.SetActive(false);
			}
			return;
		}
		DisplayAnim anim = GetAnim(part, mAction);
		tk2dSpriteCollectionData data = anim == null ? null : anim.GetGameObject();
		if(data == null) {
			return;	// 还没加载好, 保持原样
		}
		int id = anim.GetIndex(mCurrentDir, mCurrentFrame);
		if(id < 0 || !sprite.SetSprite(data, id.ToString())) {
			return;
		}
		// 5个方向的图, 左边的镜像
		int dir = Mathf.Clamp(mCurrentDir, 0, Mathf.Max(anim.mDirCount - 1, 0));
		Vector3 scale = sprite.transform.localScale;
		// Abs keeps repeated draws from flipping back: with 8 directions, dir 6 mirrors and dir 2
		// does not.
		scale.x = Mathf.Abs(scale.x) * (dir > 4 ? -1 : 1);
		sprite.transform.localScale = scale;
		// The sprite is shown only after a frame was set on it.
		if(!sprite.gameObject.activeSelf) {
			sprite.gameObject.SetActive(true);
		}
	}
}

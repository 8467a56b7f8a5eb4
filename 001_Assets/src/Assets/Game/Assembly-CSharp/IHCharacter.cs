/*
 * Shows one ranked character portrait in the imperial hegemony panel: a name label, layered cloth,
 * weapon and hat textures, and an animated wing sprite, or a placeholder when the seat is empty. A
 * public LoadCharacter overload sets the name and hands an InterGhost to the private loader, which
 * reads the equipped items and starts each texture load. Each part then reports through its Info
 * field and CloseLoadingIfDone, and UpdateIconShow retries parts whose data was not yet available.
 * Update spins the loading icon and advances the wing animation every frame.
 */
using System;
using InterMsg;
using GarteRel;
using tk2dRuntime.TileMap;
using UnityEngine;

public class IHCharacter : MonoBehaviour
{
	public IHCharacter.CharType charType = IHCharacter.CharType.Chengzhu;
	public GameObject name;
	public GameObject emptyCharacter;
	public GameObject wing;
	public GameObject weapon;
	public GameObject cloth;
	public GameObject loading;
	public GameObject hat;
	public ImperialHegemony imperialHegemony;
	/// <summary>
	/// Time gathered since the last spinner step; Update resets it to zero after each rotation.
	/// </summary>
	private float loadingTime;
	public InterGhost player;
	/// <summary>
	/// Set while a load is in progress and cleared only by CloseLoadingIfDone, so public
	/// LoadCharacter calls made during a load are ignored.
	/// </summary>
	private bool startLoad;
	private string weaponIconPath;
	private string clothIconPath;
	private string hatIconPath;
	/// <summary>
	/// The four Info fields hold the same three states: -1 means this part is not being loaded, 0
	/// means its load is pending, and 1 means it is done. The loading icon stays up while any of
	/// them is 0.
	/// </summary>
	private int WeaponInfo = -1;
	private int ClothInfo = -1;
	private int HatInfo = -1;
	private int WingInfo = -1;
	/// <summary>
	/// Sp_time is the animation clock and mTick is the time of the next wing frame; each frame
	/// lasts mGap seconds.
	/// </summary>
	private float Sp_time = 0f;
	private float mTick = 0f;
	private float mGap = 0.11f;
	private int WingmFrame = 1;
	private bool LoadWing = false;
	private bool ReLoadWing = false;
	/// <summary>
	/// Icon ID of the wing whose animation is current. A new load rebuilds the animation only when
	/// the equipped wing's ID differs from this one.
	/// </summary>
	private int WingIconID = 0;
	private DisplayAnim WingAnim;
	private string targetName;
	public IHCharacter()
	{
	}

	private void Start()
	{
		this.name.GetComponent<UILabel>().text = string.Empty;
		UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnCharacterClick);
	}

	private void Update()
	{
		// The spinner turns at most 8 degrees per frame. At 60 fps each frame lasts about 0.0167
		// s, which passes the 0.01 s check every time, so it turns about 480 degrees per second.
		if (this.loading.activeSelf)
		{
			this.loadingTime += Time.deltaTime;
			if (this.loadingTime >= 0.01f)
			{
				this.loadingTime = 0f;
				this.loading.transform.Rotate(new Vector3(0f, 0f, -8f));
			}
		}
		this.drawWing();
	}

	private void OnCharacterClick(GameObject obj)
	{
		// Clicks are ignored while the help panel is open.
		if (this.imperialHegemony.helpPanel.activeSelf)
		{
			return;
		}
		// An occupied seat sends the shown player's name on. For an empty seat, a message goes out
		// only when the lord name matches the local main character.
		if (this.targetName != null)
		{
			global::Global.OpenCloseSound();
			Msgparam msg = new Msgparam();
			msg.msgType = 3843;
			msg.msgDirection = 2;
			msg.param = this.targetName;
			global::Global.mUIReceive.SendMessage("uiToui", msg);
		}
		else
		{
			string playerName = this.imperialHegemony.GetLordName();
			if (playerName != null && playerName == Global.mInterClient.mMainCharacter.mName)
			{
				global::Global.OpenCloseSound();
				Msgparam mg = new Msgparam();
				mg.msgType = 1536;
				mg.param = "FromIH";
				global::Global.mUIReceive.SendMessage("uiToui", mg);
			}
		}
	}

	public InterGhost GetPlayer(uint targetID)
	{
		// Returns null if the map, its ghost table, or the requested ID is missing.
		if (Global.mInterClient.mMap == null || Global.mInterClient.mMap.mMiniGhosts == null)
		{
			return null;
		}

		InterGhost player = null;
		// Copies the wanted fields into a new InterGhost while holding the lock. Items are
		// re-keyed by their equipment position, so the loader can find them by slot.
		lock (Global.mInterClient.mMap.mMiniGhosts)
		{
			if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(targetID))
			{
				return null;
			}

			player = new InterGhost();
			player.mLevel = Global.mInterClient.mMap.mMiniGhosts[targetID].mLevel;
			player.mRebornLevel = Global.mInterClient.mMap.mMiniGhosts[targetID].mRebornLevel;
			player.mName = Global.mInterClient.mMap.mMiniGhosts[targetID].mName;
			player.yuanshenlevel = Global.mInterClient.mMap.mMiniGhosts[targetID].yuanshenlevel;
			player.mAllce = Global.mInterClient.mMap.mMiniGhosts[targetID].mAllce;
			player.mGhostJob = Global.mInterClient.mMap.mMiniGhosts[targetID].mGhostJob;
			player.mInfoMounts = Global.mInterClient.mMap.mMiniGhosts[targetID].mInfoMounts;
			player.mGhostGender = Global.mInterClient.mMap.mMiniGhosts[targetID].mGhostGender;
			player.mGemStone = Global.mInterClient.mMap.mMiniGhosts[targetID].mGemStone;
			player.mUpgradeCount = Global.mInterClient.mMap.mMiniGhosts[targetID].mUpgradeCount;
			foreach (InterItem item in Global.mInterClient.mMap.mMiniGhosts[targetID].mInfoItems.Values)
			{
				player.mInfoItems[item.mPosition] = item;
			}
		}
		return player;
	}

	private string GetName(object player)
	{
		InterGhost passivePlayer = player as InterGhost;
		if (passivePlayer != null)
		{
			return passivePlayer.mName;
		}
		return null;
	}

	public void LoadCharacter(string playerName, InterGhost interGhost)
	{
		if (this.startLoad)
		{
			return;
		}
		// Both inputs are checked before the label or targetName change, so a bad call leaves the
		// current display as it is.
		if (string.IsNullOrEmpty(playerName) || interGhost == null)
		{
			return;
		}
		this.targetName = playerName;
		this.name.GetComponent<UILabel>().text = playerName;
		this.LoadCharacter(interGhost, null);
	}

	public void LoadCharacter(string playerName, uint targetID)
	{
		if (this.startLoad)
		{
			return;
		}
		// Unlike the other overload, this one sets the name and label even when GetPlayer returns
		// null. The private loader then returns without starting a load.
		this.targetName = playerName;
		this.name.GetComponent<UILabel>().text = playerName;
		InterGhost interGhost = this.GetPlayer(targetID);
		this.LoadCharacter(interGhost, null);
		return;
	}

	public void SetEmptyCharater()
	{
		// All three branches show the same placeholder text. It has trailing spaces for Chengzhu,
		// leading spaces for ChengzhuFuren, and no padding for the other types.
		if (this.charType == IHCharacter.CharType.Chengzhu)
		{
			this.name.GetComponent<UILabel>().text = "虚位以待  ";
		}
		else if (this.charType == IHCharacter.CharType.ChengzhuFuren)
		{
			this.name.GetComponent<UILabel>().text = "  虚位以待";
		}
		else
		{
			this.name.GetComponent<UILabel>().text = "虚位以待";
		}
		this.emptyCharacter.SetActive(true);
		this.loading.SetActive(false);
		// Clearing targetName makes later clicks take the lord-name branch and makes
		// UpdateIconShow ignore incoming icons.
		this.targetName = null;
	}

	private void LoadCharacter(object player, System.Action charLoadCompleted)
	{
		InterGhost passivePlayer = player as InterGhost;
		if (passivePlayer == null)
		{
			return;
		}
		// All part states are reset before the items are scanned. Parts the new player lacks
		// therefore stay at -1 and do not hold the loading icon open.
		this.startLoad = true;
		this.WeaponInfo = -1;
		this.ClothInfo = -1;
		this.HatInfo = -1;
		this.WingInfo = -1;
		this.LoadWing = false;
		this.loading.SetActive(true);
		this.emptyCharacter.SetActive(false);
		string icon = null;
		string path = null;
		// Each equipped item's description gives its inner ID, and the texture path is built from
		// it. For example, an inner ID of 7 gives "data/in/7.png".
		lock (Global.mInterClient.mItemDesp2)
		{
			foreach (InterItem item in passivePlayer.mInfoItems.Values)
			{
				if ((item.mPosition == -6))
				{
					icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
					path = "data/in/" + Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID + ".png";
					LoadCloth(path);
				}
				else if ((item.mPosition == -4))
				{
					icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
					path = "data/in/" + Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID + ".png";
					LoadWeapon(path);
				}
				else if ((item.mPosition == -8))
				{
					icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
					path = "data/in/" + Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID + ".png";
					LoadHat(path);
				}
                else if ((item.mPosition == -62))
                {
                    LoadWing = true;
                    // WingInfo becomes 0 only when the wing changes, so drawWing must load the new
                    // animation before loading can finish.
                    if (WingIconID != Global.mInterClient.mItemDesp2[item.mTypeID].mIconID)
                    {
                        ReLoadWing = true;
                        WingInfo = 0;
                        WingIconID = Global.mInterClient.mItemDesp2[item.mTypeID].mIconID;
                    }
                    // The scale is chosen by icon ID. For example, 310001 gives 140, 310004 gives
                    // 130, and any ID not listed gives 120.
                    switch (WingIconID)
                    {
                        case 310001:
                        case 310002:
                            wing.transform.localScale = new Vector3(140, 140, 1);
                            break;
                        case 310003:
                        case 310004:
                        case 310005:
                        case 310006:
                            wing.transform.localScale = new Vector3(130, 130, 1);
                            break;
                        default:
                            wing.transform.localScale = new Vector3(120, 120, 1);
                            break;
                    }
                }
			}
		}

		this.wing.SetActive(this.LoadWing);
		// No cloth item was found, so a default body texture is picked by the gender value 200 or
		// 201. Any other value keeps the previous texture.
		if (this.ClothInfo == -1)
		{
			if (passivePlayer.mGhostGender == 200)
			{
				this.cloth.GetComponent<UITexture>().mainTexture = imperialHegemony.nakedMan;
			}
			else if (passivePlayer.mGhostGender == 201)
			{
				this.cloth.GetComponent<UITexture>().mainTexture = imperialHegemony.nakedWomen;
			}
			this.cloth.GetComponent<UITexture>().MakePixelPerfect();
		}
		this.SetHatWeaponPosition(passivePlayer);
		// If every texture loaded at once and no new wing is pending, this call hides the loading
		// icon right away.
		this.CloseLoadingIfDone();
	}

	private void SetHatWeaponPosition(InterGhost charater)
	{
		// 男性
		if (charater.mGhostGender == 200)
		{
			if (IsLeftSide())
			{
				this.weapon.transform.localPosition = new Vector3(-83f, -94f, -1f);
				this.hat.transform.localPosition = new Vector3(-1f, -76f, 0f);
			}
			else
			{
				this.weapon.transform.localPosition = new Vector3(86f, -97.5f, -1f);
				this.hat.transform.localPosition = new Vector3(1f, -76f, 0f);
			}
		}
		// 女性
		else if (charater.mGhostGender == 201)
		{
			if (IsLeftSide())
			{
				this.weapon.transform.localPosition = new Vector3(-78.5f, -97.4f, -1f);
				this.hat.transform.localPosition = new Vector3(2f, -78f, 0f);
			}
			else
			{
				this.weapon.transform.localPosition = new Vector3(78.7f, -97.2f, -1f);
				this.hat.transform.localPosition = new Vector3(-2f, -78f, 0f);
			}
		}
	}

	private bool IsLeftSide()
	{
		// Chengzhu, ZuoHufa and Dajiangjun sit on the left. SetHatWeaponPosition uses roughly
		// mirrored x offsets for the other seats.
		return this.charType == IHCharacter.CharType.Chengzhu || this.charType == IHCharacter.CharType.ZuoHufa || this.charType == IHCharacter.CharType.Dajiangjun;
	}

	//绘制翅膀
	private void drawWing()
	{
		if (LoadWing)
		{
			// The while loop catches up on every frame boundary that was passed. With mGap 0.11
			// and mTick at 0, a clock of 0.25 runs the loop for ticks 0, 0.11 and 0.22, which
			// advances three frames and leaves mTick at 0.33.
			Sp_time += Time.deltaTime / Time.timeScale;
			while (mTick < Sp_time)
			{
				if (ReLoadWing)
				{
					string path = "in/in/" + WingIconID;
					ReLoadWing = false;
					WingAnim = DisplayMap.mAnimLoader.LoadAnim(path, false);
					switch (WingIconID)
					{
						case 310001:
						case 310002:
							wing.transform.localScale = new Vector3(140, 140, 1);
							break;
						case 310003:
						case 310004:
						case 310005:
						case 310006:
							wing.transform.localScale = new Vector3(130, 130, 1);
							break;
						default:
							wing.transform.localScale = new Vector3(120, 120, 1);
							break;
					}
				}
				if (WingAnim != null)
				{
					tk2dSpriteCollectionData CollectionData = WingAnim.GetGameObject();
					tk2dSprite mSharedSpriteWing = wing.GetComponent<tk2dSprite>();
					if (CollectionData != null)
					{
						// The first time the new collection is assigned, the wing counts as
						// loaded.
						if (mSharedSpriteWing.Collection != CollectionData)
						{
							WingInfo = 1;
							this.CloseLoadingIfDone();
						}
						mSharedSpriteWing.SetSprite(CollectionData, WingmFrame.ToString());

                        SortingLayerController tempSort = mSharedSpriteWing.GetComponent<SortingLayerController>();
                        if (tempSort != null)
                        {
                            int newRenderQueue = imperialHegemony.GetComponent<UIPanel>().startingRenderQueue + 1;
                            // SetRenderQueue is called only when the panel's queue changes, which
                            // keeps the wing one above the panel's starting queue.
                            if(newRenderQueue != lastRenderQueue) {
                                tempSort.SetRenderQueue(newRenderQueue);
                                lastRenderQueue = newRenderQueue;
                            }
                        }

						WingmFrame++;
						// The wing animation cycles through frames named 1 to 4.
						if (WingmFrame > 4)
						{
							WingmFrame = 1;
						}
					}
				}
				mTick += mGap;
			}

		}
	}

	private void LoadHat(object hat)
	{
		string path = hat as string;
		if (path == null)
		{
			return;
		}
		// The part is marked pending before its texture is requested. If the data is not
		// available, it stays pending until UpdateIconShow sees a matching path.
		this.HatInfo = 0;
		this.SetHatWeaponPosition(path);
	}

	private void LoadWeapon(object player)
	{
		string path = player as string;
		if (path == null)
		{
			return;
		}
		this.WeaponInfo = 0;
		this.SetWeapon(path);
	}

	private void LoadCloth(object player)
	{
		string path = player as string;
		if (path == null)
		{
			return;
		}
		this.ClothInfo = 0;
		this.SetCloth(path);
	}

	private void SetCloth(string path)
	{
		// The path is stored before the data check so that UpdateIconShow can match it later if
		// LoadData returns null now.
		this.clothIconPath = path;
		byte[] info = Global.netload.LoadData(path, 16898);
		if (info == null)
		{
			return;
		}
		Texture2D clothTex = Global.byte2texture(info);
		UITexture tex = this.cloth.GetComponent<UITexture>();
		tex.mainTexture = clothTex;
		tex.MakePixelPerfect();
		this.cloth.SetActive(true);
		this.emptyCharacter.SetActive(false);
		this.ClothInfo = 1;
		this.CloseLoadingIfDone();
	}

	private void SetHatWeaponPosition(string path)
	{
		this.hatIconPath = path;
		byte[] info = Global.netload.LoadData(path, 16898);
		if (info == null)
		{
			return;
		}
		Texture2D hatTex = Global.byte2texture(info);
		UITexture tex = this.hat.GetComponent<UITexture>();
		tex.mainTexture = hatTex;
		tex.MakePixelPerfect();
		this.HatInfo = 1;
		this.CloseLoadingIfDone();
	}

	private void SetWeapon(string path)
	{
		this.weaponIconPath = path;
		byte[] info = Global.netload.LoadData(path, 16898);
		if (info == null)
		{
			return;
		}
		Texture2D characterTex = Global.byte2texture(info);
		UITexture tex = this.weapon.GetComponent<UITexture>();
		tex.mainTexture = characterTex;
		tex.MakePixelPerfect();
		this.WeaponInfo = 1;
		this.CloseLoadingIfDone();
	}

	public void UpdateIconShow(string iconPath)
	{
		// Icons are applied only during a load for an occupied seat. Each pending part reloads
		// only when iconPath equals the path it asked for.
		if (!this.startLoad)
		{
			return;
		}
		if (this.targetName == null)
		{
			return;
		}
		if (this.ClothInfo == 0)
		{
			if (iconPath == this.clothIconPath)
			{
				this.SetCloth(iconPath);
			}
		}
		if (this.WeaponInfo == 0)
		{
			if (iconPath == this.weaponIconPath)
			{
				this.SetWeapon(iconPath);
			}
		}
		if (this.HatInfo == 0) {
			if (iconPath == this.hatIconPath)
			{
				this.SetHatWeaponPosition(iconPath);
			}
		}
		this.CloseLoadingIfDone();
	}

	private void CloseLoadingIfDone()
	{
		bool done = true;
		// Any part still at 0 keeps the loading icon visible. States of -1 and 1 both count as
		// finished.
		if (WeaponInfo == 0 || ClothInfo == 0 || HatInfo == 0 || WingInfo == 0)
		{
			done = false;
		}
		if (done)
		{
			this.startLoad = false;
			this.loading.SetActive(false);
		}
	}

	public enum CharType
	{
		Chengzhu,
		ChengzhuFuren,
		ZuoHufa,
		YouHufa,
		Dajiangjun,
		Dayuanshuai
	}

    /// <summary>
    /// Render queue last given to the wing; starts at 0 until the first change.
    /// </summary>
    private int lastRenderQueue = 0;
}

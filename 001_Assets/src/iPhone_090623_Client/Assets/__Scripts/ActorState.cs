// DisplayObjectPlayer.mState values DisplayGround compares with (7 = dead, as DisplayGameObjectMain tests).
public enum ActorState
{
	ActorState_Death = 7,
}

// Action.action values DisplayObjectPlayer queues and plays; the numbers are Action's (noAction, walk ...).
public enum ACTION_DIR
{
	NULL = Action.noAction,
	WALK = Action.walk,
	RUN = Action.run,
	PHYSICS_ATTACK = Action.attack,
	PHYSICS_MAGIC = Action.magic,
	DIE = Action.die,
	MOUNTWALK = Action.mount_run,
	TRUN = Action.turn,
}

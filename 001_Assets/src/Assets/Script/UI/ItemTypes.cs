// Item type ids of the wing materials: the level-n feather is 10845 + n (HeCheng: "(id - 10845 + 1)级羽毛"),
// FEATHERSPIRIT the extra material Wing.Start asks the description of.
public enum ItemTypes
{
	LV1FEATHERD = 10846,
	LV2FEATHERD,
	LV3FEATHERD,
	LV4FEATHERD,
	LV5FEATHERD,
	LV6FEATHERD,
	LV7FEATHERD,
	LV8FEATHERD,
	LV9FEATHERD,
	LV10FEATHERD,
	FEATHERSPIRIT = 19057,
}

// The smelter's pages: 装备强化, 装备洗练, 道具合成, 宝石镶嵌, 装备剥离.
public enum SmelterUIIndex
{
	ZBQH,
	ZBXL,
	DJHC,
	BSXQ,
	ZBBL,
}

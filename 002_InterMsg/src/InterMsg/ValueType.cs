namespace InterMsg
{
	// ByteArray 读出的数值类型
	public enum ValueType
	{
		BYTE,
		SHORT,
		INT
	}
}

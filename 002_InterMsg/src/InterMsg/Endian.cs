namespace InterMsg
{
	// ByteArray 的字节序; 新建的 ByteArray 为大端
	public enum Endian
	{
		BIG_ENDIAN = 0,
		LITTLE_ENDIAN = 1
	}
}

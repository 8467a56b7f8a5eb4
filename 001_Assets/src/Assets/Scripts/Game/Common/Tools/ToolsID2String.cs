/// <summary>
/// Pads a numeric ID with leading zeros to five digits, e.g. 7 becomes "00007" and 123 becomes
/// "00123"; IDs above 9999 come back unpadded.
/// </summary>
public class ToolsID2String
{
		public static string tran(int ID)
		{
			if (ID > 9)
			{

				if (ID > 99)
				{
					if (ID > 999)
					{
						if (ID > 9999)
						{
                            return "" + ID;
						}
						else
						{
							return ("0"+ID);
						}
					}
					else
					{
						return ("00"+ID);
					}
				}
				else
				{
					return ("000"+ID);
				}
			}
			else
			{
				return ("0000"+ID);
			}
		}

		// 无符号编号 (物品表里的 uint 编号)
		public static string tran(uint ID)
		{
			return tran((int)ID);
		}
}

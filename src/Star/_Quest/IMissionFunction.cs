using System.Collections.Generic;

namespace Star
{
	// 行動の条件チェック用のクラスが満たさねばならぬインターフェース.
	public interface IMissionFunction
	{
		bool CheckUnlock( IMissionPakage pparam, List<IMissionPakage> plist );
	}
}

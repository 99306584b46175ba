/*
 * Contract for unlock checks on a mission package against a list of packages.
 */
using System.Collections.Generic;

namespace Star
{
	// 行動の条件チェック用のクラスが満たさねばならぬインターフェース.
	public interface IMissionFunction
	{
		bool CheckUnlock( IMissionPackage pparam, List<IMissionPackage> plist );
	}
}

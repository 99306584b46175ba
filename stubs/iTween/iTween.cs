// Stand-in for iTween, the tween plug-in: Hash builds the argument table as iTween does; no tweens run here,
// so PunchScale does nothing (the object keeps its scale).
using System.Collections;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void PunchScale(GameObject target, Hashtable args) { }
}

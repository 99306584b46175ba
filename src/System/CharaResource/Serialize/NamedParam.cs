/*
 * A serializable holder of friendship points and their cap; IsFriendShipMax becomes true once
 * FriendShip reaches FriendShipMax, for example 10 of 10.
 */
using System;


using System.Xml.Serialization;

namespace Star
{
	[Serializable]
	public class NamedParam
	{
        public NamedParam()
        {

        }

		public int FriendShip { get; set; }
        public int FriendShipMax { get; set; }

        public bool IsFriendShipMax
        {
            get
            {
                return this.FriendShip >= this.FriendShipMax;
            }
        }
	}
}

/*
 * Describes a waiting room by index, name, patient list, count text and extra info; the
 * constructor starts with an empty list, index 0 and a fixed default info text.
 */
using System.Collections.Generic;

namespace NorlaDor.Media.Receiver.JSONClass
{
	public class WaitRoom
	{
		public int WaitRoomIdx{ get; set; }
		public string WaitRoomName{ get; set; }
		public List<string> WaitRoomNameList
		{
			get
			{
				// Splits the name into one-character strings, so "AB" gives ["A","B"]; both this
				// and WaitRoomNameLength throw if WaitRoomName is null.
				List<string> lst = new List<string>();
				for(int i = 0; i <= WaitRoomName.Length - 1; i++)
				{
					lst.Add(WaitRoomName[i].ToString());
				}
				return lst;
			}
		}
		public int WaitRoomNameLength
		{
			get
			{
				return WaitRoomName.Length;
			}
		}
		public List<WaitPatient> WaitPatients{ get; set; }
		public string WaitPatientCnt{ get; set; }
		public string WaitRoomEtcInfo{ get; set; }

		public WaitRoom()
		{
			WaitPatients = new List<WaitPatient>();
			WaitRoomEtcInfo = "진료중";
			WaitRoomIdx = 0;
		}
	}
}

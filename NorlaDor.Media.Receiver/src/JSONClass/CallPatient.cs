/*
 * Data holder for a patient call: name, calling PC, mode and integer kind.
 */
namespace NorlaDor.Media.Receiver.JSONClass
{
	public class CallPatient
	{
		public string PName{ get; set; }
		public string CallPCName{ get; set; }
		public string CallMode{ get; set; }
		public int ProgKind { get; set; }
	}
}

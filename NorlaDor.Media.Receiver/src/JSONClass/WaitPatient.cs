/*
 * Data holder for one waiting patient: order number, Cno, name, JSTime, status text and an integer
 * kind.
 */
namespace NorlaDor.Media.Receiver.JSONClass
{
	public class WaitPatient
	{
		public string OrdNum{ get; set; }
		public string Cno{ get; set; }
		public string PName{ get; set; }
		public string JSTime{ get; set; }
		public string Status{ get; set; }
		public int ProgKind{ get; set; }
	}
}

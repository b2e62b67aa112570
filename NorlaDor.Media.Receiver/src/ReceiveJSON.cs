/*
 * Holds one received message: a Yoyangnum string, waiting rooms, a list of PC names, and a call
 * entry the constructor makes non-null.
 */
using System;
using System.Collections.Generic;

using NorlaDor.Media.Receiver.JSONClass;


namespace NorlaDor.Media.Receiver
{
    public class ReceiveJSON
    {
        public String Yoyangnum { get; set; }

        public IEnumerable<WaitRoom> WaitRoom { get; set; }

        public IEnumerable<String> PCLists { get; set; }

        public CallPatient CallPatient { get; set; }

        public ReceiveJSON()
        {
            CallPatient = new CallPatient();
        }
    }
}

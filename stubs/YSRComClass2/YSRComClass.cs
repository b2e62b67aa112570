// Stand-in for the maker's YSRComClass2.dll, which holds the YSR database's connection string.
// The connection string is the YSRConnString environment variable, kept in plain text: this
// stand-in holds no encryption, and DecryptStr hands its argument back unchanged.
using System;

namespace NorlaDor.YSR.YSRComClass
{
    public class YSRConnect
    {
        public string YSRConnString => Environment.GetEnvironmentVariable("YSRConnString") ?? "";
    }

    public class UBString
    {
        public string DecryptStr(string str) => str;
    }
}

using System;

namespace DLMSClient.Net
{
    public class CanNotFindObjectWithOBIS : Exception
    {
        public CanNotFindObjectWithOBIS(string obis) : base(obis)
        {
            Obis = obis;
        }

        public string Obis { get; }
    }
}

using System;

namespace DLMSClient.Net
{
    public class PasswordError : Exception
    {
        public PasswordError() : base("Неверный пароль") { }
    }
}

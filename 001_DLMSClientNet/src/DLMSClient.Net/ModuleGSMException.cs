/*
 * Exception carrying a Gurux ErrorCode and a Russian default message asking the user to check that
 * the module and SIM are installed.
 */
using System;
using Gurux.DLMS.Enums;

namespace DLMSClient.Net
{
    public class ModuleGSMException : Exception
    {
        public ErrorCode ErrorCode { get; set; }
        public string ErrorDescription { get; set; } = "Ошибка. Убедитесь, модуль c sim установлены корректно";
        public ModuleGSMException()
        {
        }
    }
}

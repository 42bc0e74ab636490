// Stand-in for the enums of Gurux.DLMS.Enums and Gurux.DLMS.Objects.Enums (values as in the DLMS/COSEM Blue Book).
using System;

namespace Gurux.DLMS.Enums
{
    public enum ObjectType
    {
        None = 0, Data = 1, Register = 3, ExtendedRegister = 4, DemandRegister = 5, ProfileGeneric = 7, Clock = 8,
        ScriptTable = 9, SpecialDaysTable = 11, AssociationLogicalName = 15, ImageTransfer = 18, ActivityCalendar = 20,
        RegisterMonitor = 21, SingleActionSchedule = 22, IecHdlcSetup = 23, PushSetup = 40, TcpUdpSetup = 41, MacAddressSetup = 43,
        Ip4Setup = 42, GprsSetup = 45, GsmDiagnostic = 47, DisconnectControl = 70, Limiter = 71
    }

    public enum DataType
    {
        None = 0, Array = 1, Structure = 2, Boolean = 3, BitString = 4, Int32 = 5, UInt32 = 6, OctetString = 9,
        String = 10, StringUTF8 = 12, Int8 = 15, Int16 = 16, UInt8 = 17, UInt16 = 18, Int64 = 20, UInt64 = 21,
        Enum = 22, Float32 = 23, Float64 = 24, DateTime = 25, Date = 26, Time = 27
    }

    public enum ErrorCode
    {
        ReadWriteDenied = 3, UndefinedObject = 4, UnavailableObject = 11, AccessViolated = 13, OtherReason = 250
    }

    public enum Authentication { None, Low, High }

    [Flags]
    public enum DateTimeSkips
    {
        None = 0, Year = 0x1, Month = 0x2, Day = 0x4, DayOfWeek = 0x8, Hour = 0x10, Minute = 0x20, Second = 0x40, Ms = 0x80
    }

    [Flags]
    public enum DateTimeExtraInfo { None = 0, LastDay = 0x4, LastDay2 = 0x8 }

    [Flags]
    public enum Conformance
    {
        ReservedSeven = 0x80, BlockTransferWithGetOrRead = 0x800, Get = 0x80000, Set = 0x100000,
        SelectiveAccess = 0x200000, Action = 0x800000
    }
}

namespace Gurux.DLMS.Objects.Enums
{
    public enum BaudRate
    {
        Baudrate300, Baudrate600, Baudrate1200, Baudrate2400, Baudrate4800, Baudrate9600, Baudrate19200,
        Baudrate38400, Baudrate57600, Baudrate115200
    }

    public enum ControlMode { None, Mode1, Mode2, Mode3, Mode4, Mode5, Mode6 }

    public enum ControlState { Disconnected, Connected, ReadyForReconnection }

    public enum ImageTransferStatus
    {
        NotInitiated, TransferInitiated, VerificationInitiated, VerificationSuccessful, VerificationFailed,
        ActivationInitiated, ActivationSuccessful, ActivationFailed
    }

    public enum GsmStatus { None, Home, Searching, Denied, Unknown, Roaming }

    public enum GsmCircuitSwitchStatus { Inactive, IncomingCall, Active }

    public enum ServiceType
    {
        TCP = 0, UDP = 1, FTP = 2, SMTP = 3, SMS = 4, HDLC = 5, MBus = 6, ZigBee = 7, Gateway = 8,
        Tcp = TCP, Hdlc = HDLC
    }

    public enum MessageType { CosemApdu = 0, CosemApduXml = 1, AXDR = CosemApdu, XML = CosemApduXml }
}

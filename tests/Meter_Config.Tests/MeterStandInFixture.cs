using System;
using System.IO;
using System.Threading;
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using MeterStandIn;
using Xunit;

namespace Meter_Config.Tests
{
    /// <summary>
    /// One meter stand-in per test class, loaded from the table copied beside the tests (writes stay in the server's memory)
    /// </summary>
    public sealed class MeterStandInFixture : IDisposable
    {
        public const string ReaderPassword = "12345678";
        public const string ConfiguratorPassword = "1234567812345678";

        public MeterStandInFixture()
        {
            Server = Start("meter.json");
        }

        public MeterServer Server { get; }

        public static MeterServer Start(string table)
        {
            var server = new MeterServer();
            server.Start(0, Path.Combine(AppContext.BaseDirectory, table));
            return server;
        }

        public void Dispose() => Server.Stop();
    }

    public abstract class MeterTestBase : IClassFixture<MeterStandInFixture>, IDisposable
    {
        protected static readonly CancellationToken T = CancellationToken.None;

        protected MeterTestBase(MeterStandInFixture fixture)
        {
            Port = fixture.Server.Port;
            Meter = Connect();
        }

        protected int Port { get; }

        protected BaseMeter Meter { get; }

        protected ClientDLMS NewClient(AccessType access = AccessType.ConfiguratorAccess, string password = MeterStandInFixture.ConfiguratorPassword, int port = 0)
        {
            return new ClientDLMS(new TCPInterface("127.0.0.1", port == 0 ? Port : port), access, password, 1, 5000, null);
        }

        protected BaseMeter Connect(AccessType access = AccessType.ConfiguratorAccess, string password = MeterStandInFixture.ConfiguratorPassword, int port = 0)
        {
            return BaseMeter.TryToConnectAndGetMeter(NewClient(access, password, port), T);
        }

        /// <summary>
        /// Счётчик СПОДЭС 3 неизвестного типа, выбранный пользователем как Нартис-И300 (так делает UserMeterTypeChoice)
        /// </summary>
        protected static BaseMeter ConnectKF(MeterStandIn.MeterServer server)
        {
            var client = new ClientDLMS(new TCPInterface("127.0.0.1", server.Port), AccessType.ConfiguratorAccess, MeterStandInFixture.ConfiguratorPassword, 1, 5000, null);
            Assert.IsType<UnknownMeter>(BaseMeter.TryToConnectAndGetMeter(client, T));
            return BaseMeter.TryToConnectSelectedMeter(client, T, new KFThreePhase(client, 1u));
        }

        public void Dispose() => Meter.Client.CloseConnection();
    }
}

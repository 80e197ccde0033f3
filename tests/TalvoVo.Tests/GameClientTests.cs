/*
 * Runs GameClient against a PlayerStateServer on the loopback address: a stored state loads back
 * unchanged, the short load returns level, gold and last update, and an unknown client, a listener
 * that never answers and a closed port each reach the error handler as a distinct
 * NetworkErrorType. The callbacks arrive on other threads, so each test hands the result to a
 * TaskCompletionSource and waits on it with a limit. Requests are sent one at a time: before each
 * new request, the tests wait for IsLocked to clear. Cancel must unlock the client and silence any
 * later callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SelvaVex;
using SelvaVex.NetworkClient;
using TalvoVo.Protocol;
using TalvoVo.Protocol.Models;
using TalvoVoServer;
using Xunit;
using Modificator = TalvoVo.Protocol.Models.PlayerStateData.Modificator;

namespace TalvoVo.Tests
{
    public class GameClientTests
    {
        /// <summary>
        /// The same array is given to every server and every client, so both ends of each
        /// connection use one key.
        /// </summary>
        private static readonly byte[] Key = new byte[16];

        /// <summary>
        /// IOTimeout is in milliseconds; the timeout tests lower it to 300 or 1000 so the waits
        /// stay short.
        /// </summary>
        private static GameClient Client(int port, string clientId, int timeout = 5000)
        {
            GameClient client = new GameClient("127.0.0.1", port, clientId) { IOTimeout = timeout, EncryptionKey = Key };
            return client;
        }

        /// <summary>
        /// Waits at most 10 s, so a callback that never comes fails the test with "no answer"
        /// instead of hanging it.
        /// </summary>
        private static T Await<T>(TaskCompletionSource<T> done)
        {
            Assert.True(done.Task.Wait(10000), "no answer");
            return done.Task.Result;
        }

        /// <summary>
        /// The handler is installed before the request goes out, so an error raised at once is not
        /// missed; TrySetResult keeps the first error and ignores any later one.
        /// </summary>
        private static ErrorInfo<NetworkErrorType> AwaitError(GameClient client, Action<GameClient> send)
        {
            TaskCompletionSource<ErrorInfo<NetworkErrorType>> error = new TaskCompletionSource<ErrorInfo<NetworkErrorType>>();
            client.SetErrorHandler((e, state) => error.TrySetResult(e));
            send(client);
            return Await(error);
        }

        /// <summary>
        /// Most properties hold non-default values, including non-ASCII names, a negative count,
        /// arrays and a dictionary, so any property lost or changed in transit fails the comparison
        /// in the round-trip test.
        /// </summary>
        private static PlayerStateData SampleState()
        {
            return new PlayerStateData
            {
                LastUpdate = new DateTime(2026, 12, 1, 10, 30, 0), Skin = 2, Level = 7, Experience = 1234.5, Attack = 11,
                Defense = 9, MaxHP = 150, CritStat = 0.25f, DodgeStat = 0.125f, ComboStat = 0.5f,
                Crit = new[] { true, false }, Dodge = new[] { false, true }, Combo = new[] { true },
                Modificators = new[]
                {
                    new Modificator { Name = "Вампиризм", Level = 3, HealthInc = 5, DefInc = 2, AttackInc = 4, CritInc = 0.5f, ComboInc = 0.25f,
                        DodgeInc = 0.75f, ModsKind = Modificator.Kind.Soft, ModsType = Modificator.TypeOfMod.Virtual,
                        ModsEffect = Modificator.Effect.DoS, LegendaryStat = Modificator.TypeOfLegendary.SuperLegendary, Upgrade = 1 },
                    new Modificator { Name = "Облако", ModsKind = Modificator.Kind.Hard, ModsType = Modificator.TypeOfMod.Trojan,
                        ModsEffect = Modificator.Effect.Leech, LegendaryStat = Modificator.TypeOfLegendary.Legendary }
                },
                KeysToLevels = new[] { 1, 3 }, WinsInSimulations = 4, TeleportationsCount = 6, DeathCount = -1,
                MinMovements = new Dictionary<int, int> { { 1, 12 }, { 2, 30 } }, LastLevelInPOS = 5, Progress = 8,
                Gold = 420, MobKillCount = 77, CurrGold = 40, CompletedLevels = new[] { 1, 2, 3 }
            };
        }

        [Fact]
        public void StoreThenLoadGivesBackTheSameState()
        {
            using PlayerStateServer server = new PlayerStateServer(0, Key);
            // The client connects to whatever port server.Port reports.
            GameClient client = Client(server.Port, "player-1");
            PlayerStateData sent = SampleState();

            TaskCompletionSource<object> stored = new TaskCompletionSource<object>();
            client.StorePlayerStateAsync(sent, state => stored.TrySetResult(state), "store");
            // The client is locked as soon as the request is sent, before any answer arrives.
            Assert.True(client.IsLocked);
            // The callback receives the state object given to StorePlayerStateAsync, here "store".
            Assert.Equal("store", Await(stored));

            // A request sent while the client is still locked would race with the store;
            // SpinUntil's result is ignored, so after 5 s the load is sent anyway.
            SpinWait.SpinUntil(() => !client.IsLocked, 5000);
            TaskCompletionSource<PlayerStateData> loaded = new TaskCompletionSource<PlayerStateData>();
            client.LoadPlayerStateAsync((data, state) => loaded.TrySetResult(data));
            PlayerStateData received = Await(loaded);

            // Every public property is compared by reflection; xUnit compares array and dictionary
            // values element by element.
            foreach (var property in typeof(PlayerStateData).GetProperties())
            {
                Assert.Equal(property.GetValue(sent), property.GetValue(received));
            }
        }

        [Fact]
        public void ShortLoadGivesTheStoredLevelGoldAndLastUpdate()
        {
            using PlayerStateServer server = new PlayerStateServer(0, Key);
            GameClient client = Client(server.Port, "player-2");
            PlayerStateData sent = SampleState();
            TaskCompletionSource<object> stored = new TaskCompletionSource<object>();
            client.StorePlayerStateAsync(sent, state => stored.TrySetResult(state));
            Await(stored);

            // The store must finish before the short load is sent.
            SpinWait.SpinUntil(() => !client.IsLocked, 5000);
            TaskCompletionSource<PlayerStateShortData> loaded = new TaskCompletionSource<PlayerStateShortData>();
            client.LoadPlayerStateShortDataAsync((data, state) => loaded.TrySetResult(data));
            PlayerStateShortData shortData = Await(loaded);

            Assert.Equal(sent.Level, shortData.Level);
            Assert.Equal(sent.Gold, shortData.Gold);
            Assert.Equal(sent.LastUpdate, shortData.LastUpdate);
        }

        [Fact]
        public void LoadForAnUnknownClientReachesTheHandlerWithDataNotFound()
        {
            using PlayerStateServer server = new PlayerStateServer(0, Key);
            GameClient client = Client(server.Port, "nobody");

            // No state was stored for "nobody", so the load ends in the error handler and never in
            // the data callback.
            ErrorInfo<NetworkErrorType> error = AwaitError(client, c => c.LoadPlayerStateAsync((data, state) => { }));

            Assert.Equal(NetworkErrorType.LoadPlayerState_DataNotFound, error.ErrorType);
            Assert.NotNull(error.Description);
        }

        [Fact]
        public void TransportFailuresGiveTimeoutAndServerError()
        {
            // The listener is started but never accepts or answers, so the client connects and
            // then waits until its 300 ms IOTimeout runs out.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            GameClient waiting = Client(((IPEndPoint)silent.LocalEndpoint).Port, "player", 300);
            Stopwatch watch = Stopwatch.StartNew();

            ErrorInfo<NetworkErrorType> timeout = AwaitError(waiting, c => c.LoadPlayerStateAsync((data, state) => { }));

            Assert.Equal(NetworkErrorType.Timeout, timeout.ErrorType);
            // The 250 ms floor checks that the timeout was actually waited out, with 50 ms of
            // slack below the 300 ms setting.
            Assert.True(watch.ElapsedMilliseconds >= 250);
            silent.Stop();

            // With the listener stopped, the connection fails; this is reported as ServerError
            // with the exception attached, not as Timeout.
            GameClient refused = Client(((IPEndPoint)silent.LocalEndpoint).Port, "player");
            ErrorInfo<NetworkErrorType> closed = AwaitError(refused, c => c.LoadPlayerStateAsync((data, state) => { }));

            Assert.Equal(NetworkErrorType.ServerError, closed.ErrorType);
            Assert.NotNull(closed.Exception);
        }

        [Fact]
        public void CancelUnlocksAndNoCallbackFollows()
        {
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // The silent listener would make the load time out after 1000 ms if it were not
            // cancelled.
            GameClient client = Client(((IPEndPoint)silent.LocalEndpoint).Port, "player", 1000);
            int calls = 0;
            client.SetErrorHandler((e, state) => Interlocked.Increment(ref calls));

            client.LoadPlayerStateAsync((data, state) => Interlocked.Increment(ref calls));
            Thread.Sleep(100);
            // Cancel comes 100 ms in, well before that timeout.
            client.Cancel();

            Assert.False(client.IsLocked);
            // The 1500 ms sleep runs past the 1000 ms timeout, so a late timeout error or data
            // callback would have raised calls above 0.
            Thread.Sleep(1500);
            Assert.Equal(0, calls);
            silent.Stop();
        }
    }
}

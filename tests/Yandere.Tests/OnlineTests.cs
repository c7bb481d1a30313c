using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DataUseful;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // The game reaches its server through http_proxy, as the README says: here the server stand-in on a free port.
    public class OnlineTests : IDisposable
    {
        static readonly int port = FreePort();
        static readonly string proxy = "http://127.0.0.1:" + port;
        readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;
        GameServer server = new GameServer(port);
        TcpListener fake;

        static OnlineTests() { Environment.SetEnvironmentVariable("http_proxy", proxy); }

        public OnlineTests() { Console.SetOut(log); }

        public void Dispose()
        {
            Console.SetOut(console);
            server?.Dispose();
            fake?.Stop();
            SaveData.SetClass("env1", new Main.envData());
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        // Another player's request, sent straight to the server.
        static string Other(string query)
        {
            using (var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy) }))
                return client.GetStringAsync("http://almetix.example/" + query).Result;
        }

        // The game with its saved settings for the room.
        static Main Start(bool chat, int ghosts, params (int no, string name)[] profiles)
        {
            SaveData.SetClass("env1", new Main.envData { chatOnOff = chat, ghostMax = ghosts, chatUserName = "Ai", chatRoomNo = 2 });
            var main = Game.Start();
            foreach (var p in profiles) main.GetComponent<MainMenu>().profiles[p.no] = p.name;
            return main;
        }

        // Time up to the rooms' next poll (every 3 s) and its answer.
        static void Poll()
        {
            Engine.Run(3.2f - Time.time % 3f);
        }

        // In place of the server: a listener that answers every request with body, or never answers when it is null.
        void Fake(string body)
        {
            server.Dispose();
            server = null;
            fake = new TcpListener(IPAddress.Loopback, port);
            fake.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var c = await fake.AcceptTcpClientAsync();
                    var s = c.GetStream();
                    await s.ReadAsync(new byte[4096]);
                    if (body == null) continue;
                    await s.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n" + body));
                    c.Close();
                }
            });
        }

        [Fact]
        public void ChatPostsALineAndTheRoomsChatIsShownAndRefreshed()
        {
            var main = Start(true, 0);
            main.webChat("Ai", "hello all");
            Engine.Run(0.5f);
            Assert.Equal("Ai: hello all", main.ChatText.text);

            Other("share.cgi?act=add&no=2&val=Bob<>k2%3Ahi+Ai");
            Poll();
            Assert.Equal("Ai: hello all\nBob: hi Ai", main.ChatText.text);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ThePlayersPositionIsPostedAndAnotherPlayersIsAppliedToTheirGhost()
        {
            var main = Start(false, 1, (5, "Bob"), (6, "Cy"));
            main.webPosSendNow("Ai");
            Other("share.cgi?act=pos&no=2&val=Bob%3Ak2<>5.0,0.0,-3.0,90.0,1,2,1,0,False,1.5");
            Other("share.cgi?act=pos&no=2&val=Cy%3Ak3<>6.0,0.0,-3.0");   // too few fields: skipped
            Poll();

            Assert.Contains("Ai:" + main.env1.uniqueStr + "#", Other("share.cgi?act=pos&no=2"));
            Assert.True(Vector3.Distance(new Vector3(5f, 0f, -3f), Main.ch[5].transform.position) < 1f);
            Assert.Equal(2, Main.chcc[5].hairNo);
            Assert.Equal(1, Main.chcc[5].cosNo);
            Assert.True(Vector3.Distance(new Vector3(6f, 0f, -3f), Main.ch[6].transform.position) > 1f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ACommandIsSentAndTheCharacterOfTheOwnNameIsOrderedToAnotherPlayersPlace()
        {
            var main = Start(false, 1, (7, "Ai"));
            main.webCmdSend("Ai", "Bob", "come");
            Other("share.cgi?act=pos&no=2&val=Bob%3Ak2<>5.0,0.0,-3.0,90.0,1,2,1,0,False,1.5");
            Poll();

            Assert.Contains("webApi success:ok", log.ToString());
            Assert.True(Vector3.Distance(new Vector3(5f, 0f, -3f), Main.chcc[7].goalPos) < 2.5f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheLotteryAnswersUpperOrLowerForAFeeUntilTheGuessWinsThePrizeAndAnHoursWait()
        {
            Other("kuji.cgi?act=kuji&val=101");
            var main = Start(true, 0);
            Engine.Run(0.5f);
            Assert.Equal(101, main.kujiNumber);

            var p = Main.chcc[2];
            int lo = 1, hi = 100;
            for (int round = 0; round < 7; round++)
            {
                int guess = (lo + hi) / 2, money = p.money;
                main.kujiRet = null;
                main.webBuyKuji(guess.ToString());
                for (int i = 0; i < 100 && main.kujiRet == null; i++) Engine.Step();
                Assert.Equal(main.kujiRet, Main.chcc[main.reimuNo].fukidasi.text);
                if (main.kujiRet.StartsWith("Correct!"))
                {
                    Assert.Equal(money + 2000 + main.kujiPrize * 100, p.money);
                    break;
                }
                Assert.Equal(money - 500, p.money);
                if (main.kujiRet.Contains("upper")) lo = guess + 1;
                else hi = guess - 1;
            }
            Assert.StartsWith("Correct!", main.kujiRet);
            long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
            Assert.InRange(main.env1.kujiTimer2, now + 3590, now + 3600);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WithNoServerTheLotteryAndChatFailWithoutChanges()
        {
            var main = Start(false, 0);
            server.Dispose();
            server = null;
            int money = Main.chcc[2].money;
            main.webBuyKuji("50");
            main.webChat("Ai", "hello");
            Engine.Run(1f);

            Assert.Equal(2, log.ToString().Split("webApi error:").Length - 1);
            Assert.Equal(money, Main.chcc[2].money);
            Assert.Equal(0, main.env1.kujiTimer2);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AChatPostGivesUpAfterFiveSecondsWithoutAnAnswer()
        {
            var main = Start(false, 0);
            Fake(null);
            main.webChat("Ai", "hello");
            Engine.Run(4.5f);
            Assert.DoesNotContain("TimeOut", log.ToString());
            Engine.Run(1f);
            Assert.Contains("webApi error:TimeOut", log.ToString());
        }

        [Fact]
        public void AnUnknownLotteryAnswerFailsWithoutChargingTheFee()
        {
            var main = Start(false, 0);
            Fake("oops");
            int money = Main.chcc[2].money;
            main.webBuyKuji("50");
            for (int i = 0; i < 100 && main.kujiRet == null; i++) Engine.Step();
            Assert.Equal("failed", main.kujiRet);
            Assert.Equal(money, Main.chcc[2].money);
            Assert.Empty(Engine.Exceptions);
        }
    }
}

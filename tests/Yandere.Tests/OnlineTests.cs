/*
 * Tests the game's chat, shared positions, orders by name and lottery against a local GameServer
 * reached through http_proxy, or against a bare TCP listener that takes its port. The static
 * constructor sets the proxy once for all tests. Each instance starts its own server, captures
 * console output so Logged can count the game's log lines, and slows every frame by 20 ms. Dispose
 * undoes all of this and resets the saved env1 settings. Other plays a second player by sending
 * requests through the same proxy.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DataUseful;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Yandere.Tests
{
    // The game reaches its server through http_proxy, as the README says: here the server stand-in on a free port.
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// Picked once per test class, so every instance's server and any Fake listener bind this
        /// same loopback port.
        /// </summary>
        static readonly int port = FreePort();
        static readonly string proxy = "http://127.0.0.1:" + port;
        readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;
        GameServer server = new GameServer(port);
        TcpListener fake;

        /// <summary>
        /// Runs before the first instance is built, so the variable is set before any test starts
        /// the game.
        /// </summary>
        static OnlineTests() { Environment.SetEnvironmentVariable("http_proxy", proxy); }

        // Frames keep the pace of real time, as the engine's do, so the server's answers come within the frames waited.
        public OnlineTests() { Console.SetOut(log); Engine.EndFrame += Pace; }

        /// <summary>
        /// Adds 20 ms to each frame, so 5 s of game time takes at least 5 s of real time.
        /// </summary>
        static void Pace() { Thread.Sleep(20); }

        /// <summary>
        /// Pace is unhooked so later tests run at full speed. The null checks cover tests that
        /// replaced or disposed the server. env1 is reset because Start saved chat, ghost and name
        /// settings to it.
        /// </summary>
        public void Dispose()
        {
            Engine.EndFrame -= Pace;
            Console.SetOut(console);
            server?.Dispose();
            fake?.Stop();
            SaveData.SetClass("env1", new Main.envData());
        }

        static int FreePort()
        {
            // Port 0 makes the system choose a free port. The listener is stopped at once so the
            // port can be bound again.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        // Another player's request, sent straight to the server.
        static string Other(string query)
        {
            // Through the WebProxy the request goes to the local port, so the host in the URL is
            // only what the server receives. The call blocks until the answer comes.
            using (var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy) }))
                return client.GetStringAsync("http://almetix.example/" + query).Result;
        }

        // The game with its saved settings for the room: Ai (the scene names #3 Ai, #4 Bob, #5 Cy).
        static Main Start(bool chat, int ghosts)
        {
            // Room 2 is the no=2 used in Other's queries, and "Ai" is the name behind the "Ai:"
            // rows the tests look for.
            SaveData.SetClass("env1", new Main.envData { chatOnOff = chat, ghostMax = ghosts, chatUserName = "Ai", chatRoomNo = 2 });
            return Game.Start();
        }

        // A line typed into a text field, then its button clicked.
        static void Send(string field, string text, string button)
        {
            GameObject.Find(field).GetComponent<InputField>().text = text;
            GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        }

        // How many times the game has logged the text.
        int Logged(string text)
        {
            // Splitting on the text gives one more part than it has matches. For example, "a X b
            // X" split on "X" gives 3 parts, so it counts 2.
            return log.ToString().Split(text).Length - 1;
        }

        // In place of the server: a listener that answers every request with body, or never answers when it is null.
        void Fake(string body)
        {
            // The real server must release the port before the listener can bind it. It is set to
            // null so Dispose does not dispose it twice.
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
                    // Reads only the first chunk of the request. With a null body the connection
                    // stays open with no answer, so the game's request can only time out.
                    await s.ReadAsync(new byte[4096]);
                    if (body == null) continue;
                    // Content-Length uses the string's length, which matches the byte count only
                    // because the body is ASCII.
                    await s.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n" + body));
                    c.Close();
                }
            });
        }

        [Fact]
        public void ChatPostsATypedLineAndTheRoomsChatIsShownAndRefreshed()
        {
            var main = Start(true, 0);
            Send("/Canvas/Chat/InputField", "", "/Canvas/Chat/Send");     // an empty line is not sent
            Send("/Canvas/Chat/InputField", "hello all", "/Canvas/Chat/Send");
            Game.Run(5f, () => main.ChatText.text != string.Empty);
            Assert.Equal("Ai: hello all", main.ChatText.text);

            // The stored line is shown after a newline as "Bob: hi Ai", as the next assert checks.
            Other("share.cgi?act=add&no=2&val=Bob<>k2%3Ahi+Ai");
            Game.Run(10f, () => main.ChatText.text.Contains("Bob"));   // the rooms' next poll (every 3 s)
            Assert.Equal("Ai: hello all\nBob: hi Ai", main.ChatText.text);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ThePlayersPositionIsPostedAndAnotherPlayersIsAppliedToTheCharacterNamedForThem()
        {
            var main = Start(false, 1);
            GameObject.Find("/Canvas/Ghost/Button").GetComponent<Button>().onClick.Invoke();
            // There are ten fields. The first three place #4 Bob, the fifth gives cosNo 1 and the
            // sixth gives hairNo 2.
            Other("share.cgi?act=pos&no=2&val=Bob%3Ak2<>5.0,0.0,-3.0,90.0,1,2,1,0,False,1.5");
            Other("share.cgi?act=pos&no=2&val=Cy%3Ak3<>6.0,0.0,-3.0");   // too few fields: skipped
            Other("share.cgi?act=pos&no=2&val=%3Ak4<>7.0,0.0,-3.0,90.0,1,2,1,0,False,1.5");   // no name: nobody's
            // hairNo turning 2 shows that the poll's rows have been applied.
            Game.Run(10f, () => Main.chcc[4].hairNo == 2);   // the first poll's answer

            Assert.Contains("Ai:" + main.env1.uniqueStr + "#", Other("share.cgi?act=pos&no=2"));
            Assert.True(Vector3.Distance(new Vector3(5f, 0f, -3f), Main.ch[4].transform.position) < 1f);
            Assert.Equal(2, Main.chcc[4].hairNo);
            Assert.Equal(1, Main.chcc[4].cosNo);
            Assert.True(Vector3.Distance(new Vector3(6f, 0f, -3f), Main.ch[5].transform.position) > 1f);
            Assert.DoesNotContain(Main.ch, c => Vector3.Distance(new Vector3(7f, 0f, -3f), c.transform.position) < 1f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnOrderByNameIsSentAndOneToTheOwnNameMovesItsCharacterOnceButNeverThePlayer()
        {
            var main = Start(false, 1);
            Send("/Canvas/Ghost/InputField", "Bob", "/Canvas/Ghost/Command");
            Game.Run(5f, () => Logged("webApi success:") == 1);
            Assert.Contains("Ai:" + main.env1.uniqueStr + "#Bob<>0.0,0.0,-10.0", Other("share.cgi?act=pos&no=2"));

            Other("share.cgi?act=pos&no=2&val=Bob%3Ak2<>5.0,0.0,-3.0,90.0,1,2,1,0,False,1.5");   // a position orders nobody
            // Two polls that carried it were applied to Bob's character, so the orders' poll has read it as well.
            Game.Run(15f, () => Logged("5.0,0.0,-3.0,90.0,1,2,1,0,False,1.5") == 2);
            Assert.NotEqual(21, Main.chcc[3].state);
            // An order from Bob naming Ai. It should move #3, the character named Ai, toward (5,
            // 0, -3) and set state 21, while the player #2 stays where he is.
            Other("share.cgi?act=set&val=Bob%3Ak2<>Ai<>5.0,0.0,-3.0");
            Game.Run(10f, () => Main.chcc[3].state == 21);    // the next poll

            Assert.Equal(21, Main.chcc[3].state);
            Assert.True(Vector3.Distance(new Vector3(5f, 0f, -3f), Main.chcc[3].goalPos) < 2.5f);
            Assert.True(Vector3.Distance(new Vector3(0f, 0f, -10f), Main.ch[2].transform.position) < 0.1f);
            // Other is called again on each frame until the order row is gone.
            Game.Run(5f, () => !Other("share.cgi?act=pos&no=2").Contains("Ai<>"));
            Assert.DoesNotContain("Ai<>", Other("share.cgi?act=pos&no=2"));     // cleared after it was carried out
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheLotteryAnswersUpperOrLowerForAFeeUntilTheGuessWinsThePrizeAndAnotherTryWaitsAnHour()
        {
            // Sets the number that the game reads when it starts.
            Other("kuji.cgi?act=kuji&val=101");
            var main = Start(true, 0);
            Game.Run(5f, () => main.kujiNumber == 101);
            Assert.Equal(101, main.kujiNumber);

            Character p = Main.chcc[2], reimu = Main.chcc[main.reimuNo];
            int lo = 1, hi = 100;
            // Guesses halve the range 1..100. Since 2^7 = 128 ≥ 100, seven rounds are enough. For
            // example, the first guess is (1+100)/2 = 50; on "upper", lo becomes 51 and the next
            // guess is 75.
            for (int round = 0; round < 7; round++)
            {
                int guess = (lo + hi) / 2, money = p.money;
                // kujiRet is cleared so the wait sees only this round's answer. A zero timer lifts
                // the hour's wait.
                main.kujiRet = null;
                main.env1.kujiTimer2 = 0;     // an hour later
                Send("/Canvas/Kuji/InputField", guess.ToString(), "/Canvas/Kuji/Buy");
                Assert.True(p.isKuji && p.wait && reimu.isKuji && reimu.wait);
                Game.Run(5f, () => main.kujiRet != null);
                Assert.Equal(main.kujiRet, reimu.fukidasi.text);
                if (round == 0)
                {
                    // Checked in the first round only: after 8.1 s both characters are released.
                    Engine.Run(8.1f);
                    Assert.False(p.isKuji || p.wait || reimu.isKuji || reimu.wait);
                }
                if (main.kujiRet.StartsWith("Correct!"))
                {
                    Assert.Equal(money + 2000 + main.kujiPrize * 100, p.money);
                    break;
                }
                Assert.EndsWith("\n" + guess, main.kujiRet);     // above or below the guess
                Assert.Equal(money - 500, p.money);
                if (main.kujiRet.Contains("upper")) lo = guess + 1;
                else hi = guess - 1;
            }
            Assert.StartsWith("Correct!", main.kujiRet);
            long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
            // The timer holds seconds since 1970, one hour ahead. The range allows up to 10 s to
            // pass during the test.
            Assert.InRange(main.env1.kujiTimer2, now + 3590, now + 3600);
            int paid = p.money;
            Send("/Canvas/Kuji/InputField", "50", "/Canvas/Kuji/Buy");
            Engine.Run(1f);
            Assert.Equal("Next try\nin an hour", reimu.fukidasi.text);
            // A try within the hour costs nothing.
            Assert.Equal(paid, p.money);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WithNoServerTheLotteryAndChatFailWithoutChanges()
        {
            var main = Start(false, 0);
            // The server is removed after the game has started, so both requests made afterwards
            // fail.
            server.Dispose();
            server = null;
            int money = Main.chcc[2].money;
            Send("/Canvas/Kuji/InputField", "50", "/Canvas/Kuji/Buy");
            Send("/Canvas/Chat/InputField", "hello", "/Canvas/Chat/Send");
            Game.Run(4.5f, () => Logged("webApi error:") == 2);

            Assert.Equal(2, Logged("webApi error:"));
            Assert.Equal(money, Main.chcc[2].money);
            // A failed buy leaves the hour's timer unset.
            Assert.Equal(0, main.env1.kujiTimer2);
            Assert.False(Main.chcc[2].isKuji || Main.chcc[2].wait || Main.chcc[main.reimuNo].isKuji || Main.chcc[main.reimuNo].wait);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AChatPostGivesUpAfterFiveSecondsWithoutAnAnswer()
        {
            Start(false, 0);
            Fake(null);
            Send("/Canvas/Chat/InputField", "hello", "/Canvas/Chat/Send");
            // The listener never answers. Nothing has timed out at 4.5 s, but by 5.5 s the
            // five-second limit has passed.
            Engine.Run(4.5f);
            Assert.DoesNotContain("TimeOut", log.ToString());
            Engine.Run(1f);
            Assert.Contains("webApi error:TimeOut", log.ToString());
        }

        [Fact]
        public void AnUnknownLotteryAnswerFailsWithoutChargingTheFee()
        {
            var main = Start(false, 0);
            // "oops" is not a lottery answer the game knows, so it reports "failed" and keeps the
            // fee.
            Fake("oops");
            int money = Main.chcc[2].money;
            Send("/Canvas/Kuji/InputField", "50", "/Canvas/Kuji/Buy");
            Game.Run(5f, () => main.kujiRet != null);
            Assert.Equal("failed", main.kujiRet);
            Assert.Equal(money, Main.chcc[2].money);
            Assert.Empty(Engine.Exceptions);
        }
    }
}

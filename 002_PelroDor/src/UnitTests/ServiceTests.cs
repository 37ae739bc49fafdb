/*
 * Checks services that run beside the interface: a local JSON-RPC 2.0 API over TCP that answers
 * requests and pushes gaze and switch events as notifications, the exit button that quits and
 * closes that port, and configuration values kept across instances.
 */
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using PelroDor.Settings;
using UnityEngine;
using UnityEngine.TestTools;

namespace PelroDor.UnitTests
{
    public class ServiceTests : HubTest
    {
        [UnityTest]
        public IEnumerator LocalApiAnswersAndPushesInput()
        {
            StartHub();
            yield return null;
            // Each message is one line, so ReadLineAsync reads one message, and the frame loop
            // polls it with Until instead of blocking.
            using (var client = new TcpClient("127.0.0.1", 8352))
            {
                var reader = new StreamReader(client.GetStream());
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                Do("gaze 0.5 0.25");
                yield return null;
                writer.WriteLine("{\"jsonrpc\":\"2.0\",\"method\":\"GetPosition\",\"id\":1}");
                Task<string> line = reader.ReadLineAsync();
                yield return Until(() => line.IsCompleted);
                // GetPosition answers in screen pixels: a gaze x of 0.5 gives half of
                // Screen.width.
                Assert.AreEqual(0.5f * Screen.width, (float)JObject.Parse(line.Result)["result"]["x"]);

                writer.WriteLine("{\"jsonrpc\":\"2.0\",\"method\":\"Teleport\",\"id\":2}");
                line = reader.ReadLineAsync();
                yield return Until(() => line.IsCompleted);
                // In JSON-RPC 2.0, -32601 is the method-not-found code, here for the unknown
                // Teleport.
                Assert.AreEqual(-32601, (int)JObject.Parse(line.Result)["error"]["code"]);

                // Blink and switch are expected to be pushed in that order, as notifications named
                // Blink and Pressed.
                Do("blink", "switch");
                line = reader.ReadLineAsync();
                yield return Until(() => line.IsCompleted);
                Assert.AreEqual("Blink", (string)JObject.Parse(line.Result)["method"]);
                line = reader.ReadLineAsync();
                yield return Until(() => line.IsCompleted);
                Assert.AreEqual("Pressed", (string)JObject.Parse(line.Result)["method"]);
            }
        }

        [UnityTest]
        public IEnumerator ExitButtonQuitsAndClosesTheApi()
        {
            StartHub();
            yield return null;
            Do("click Banner/ExitButton");
            yield return null;
            Assert.IsTrue(PlayerLoop.QuitRequested);
            // After exit the port is expected to refuse connections, so the constructor throws.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 8352));
            string log = File.ReadAllText("log.txt");
            StringAssert.Contains("Telemetry: Launch PelroDor", log);
            StringAssert.Contains("Telemetry: Quit PelroDor", log);
        }

        [Test]
        public void SavedConfigurationSurvivesARestart()
        {
            new Configuration().SetConfigurationItem("indicator_delay", 2.5f);
            var restarted = new Configuration();
            Assert.AreEqual(2.5f, restarted.GetConfigurationItem("indicator_delay").AsFloat());
            // An item that was never set is expected to read as 0.
            Assert.AreEqual(0, restarted.GetConfigurationItem("missing").AsInt());
        }
    }
}

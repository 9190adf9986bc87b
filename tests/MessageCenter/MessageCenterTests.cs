using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using MessageCenter;
using MessageCenter.Data;
using MessageCenter.Logs;
using MessageCenter.Util;
using Stubs;
using Xunit;
using Op = MessageCenter.Data.Constraint.OperatorEnum;
using Subscription = MessageCenter.Subscription;
using Type = MessageCenter.Data.Constraint.TypeEnum;

namespace AlraVia.Tests.Messages
{
    [Collection(Sandbox.Collection)]
    public class MessageCenterTests
    {
        // The host's side: constraint and template values, and the events the library logs.
        private sealed class Host : IControl, ILogger
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public readonly ConcurrentQueue<string> Events = new ConcurrentQueue<string>();

            private bool TryGet<T>(string key, out T value)
            {
                object found;
                bool ok = Values.TryGetValue(key, out found) && found is T;
                value = ok ? (T)found : default(T);
                return ok;
            }

            public bool TryGetTemplateValue(string key, out string value) { return TryGet(key, out value); }
            public bool TryGetConstraintValue(string key, out float value) { return TryGet(key, out value); }
            public bool TryGetConstraintValue(string key, out string value) { return TryGet(key, out value); }
            public bool TryGetConstraintValue(string key, out bool value) { return TryGet(key, out value); }
            public void ExecuteAction(string action, string[] args, string txID) { }
            public void Log(string @event, bool @async) { Events.Enqueue(@event); }
            public void Flush(bool @async) { }

            public bool Logged(string status, string campaign)
            {
                return Events.Any(e => e.Contains("\"Status\":\"" + status + "\"") && e.Contains("\"campaign\":\"" + campaign + "\""));
            }
        }

        public MessageCenterTests()
        {
            Sandbox.Reset();
        }

        private static string NewKey()
        {
            return "Software\\AlraVia.Tests\\" + Guid.NewGuid().ToString("N");
        }

        private static bool WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(15);
            while (!condition() && DateTime.Now < until)
            {
                Thread.Sleep(20);
            }
            return condition();
        }

        private static Constraint C(Type type, string key, Op op, object value = null)
        {
            Constraint c = new Constraint { Type = type, Key = key, Operator = op };
            if (value is float) c.FloatValue = (float)value;
            if (value is string) c.StringValue = (string)value;
            if (value is bool) c.BoolValue = (bool)value;
            return c;
        }

        private static Message Msg(string campaign, string template, params Constraint[] constraints)
        {
            return new Message { Campaign = new Campaign { ID = campaign }, Template = template, Constraints = constraints };
        }

        [Fact]
        public void ReceivesAHeldMessageAcksItByHashAndDropsOneWhoseConstraintFails()
        {
            Host host = new Host();
            host.Values["app.version"] = 2.5f;
            host.Values["plan"] = "Free";
            host.Values["premium"] = false;
            using (MessageCenterServer server = new MessageCenterServer(0, null))
            {
                server.Start();
                server.Hold(Msg("welcome", "<p>{{ plan }} plan for {{client.user.id}}</p>", C(Type.FLOAT, "app.version", Op.GTE, 2f)), false);
                var options = new global::MessageCenter.MessageCenter.Options { Logger = host, DisplayLimit = 2, RateLimit = 10, RegistryKey = NewKey() };
                using (var center = new global::MessageCenter.MessageCenter("ws://127.0.0.1:" + server.Port, new Application("AlraVia", "1.0", "test"),
                    new User("u1", "en-US", "test"), host, options))
                {
                    center.ConnectAsync();
                    Assert.True(WaitFor(() => host.Logged("Shown", "welcome")));

                    // Announced to the open subscription as readable, then read and dropped.
                    server.Hold(Msg("pro", "<p>Pro</p>", C(Type.BOOL, "premium", Op.EQ, true)), false);
                    Assert.True(WaitFor(() => host.Logged("Drop", "pro") && server.Acks.Length == 2));
                }
                Assert.False(host.Logged("Shown", "pro"));
                // The stand-in names the campaign only when the acked hash is that of a body it sent.
                Assert.Equal(new[] { "welcome", "pro" }, server.Acks.Select(a => a.CampaignID));
            }
        }

        [Fact]
        public void ANakClosesWithItsReasonAndTheClientReconnectsAndSubscribesAgain()
        {
            Host host = new Host();
            StringWriter output = new StringWriter();
            EventLog log = new ExternalEventLog(host);
            using (MessageCenterServer server = new MessageCenterServer(0, output))
            {
                server.Start();
                using (RegistryWrapper registry = new RegistryWrapper("HKCU", NewKey(), log))
                using (PersistentCredit credit = new PersistentCredit(registry, "Credit", 1, TimeSpan.FromDays(1)))
                using (Client client = new Client(new[] { "ws://127.0.0.1:" + server.Port }, log))
                using (Subscription subscription = new Subscription(client, new Application("AlraVia", "1.0", "test"),
                    new User("u2", "en-US", "test"), new OrderedRegistrySet(registry, "MessageHistory", 10), credit))
                {
                    Func<MatchCollection> subscribes = () => Regex.Matches(output.ToString(), @"subscribe seq=(\d+)");
                    // The first subscribe is refused on the client's own thread, as a nak from the
                    // server is handled.
                    bool refused = false;
                    client.OnOpen += delegate
                    {
                        if (refused)
                            return;
                        refused = true;
                        uint seq = (uint)typeof(Subscription).GetProperty("ID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(subscription);
                        global::MessageCenter.Encoder.Receive(global::MessageCenter.Encoder.Encode(
                            new SubscribeNak { Seq = seq, Code = SubscribeNak.NakCode.UNAVAILABLE }, "SubscribeNak"), client);
                    };
                    client.ConnectAsync();

                    Assert.True(WaitFor(() => subscribes().Count == 2));
                    Assert.Contains("close 4000 UNAVAILABLE", output.ToString());
                    Assert.Contains(host.Events, e => e.Contains("\"Status\":\"closed\",\"Type\":\"4000\",\"Tag\":\"UNAVAILABLE\""));
                }
            }
        }

        [Fact]
        public void ConstraintsCompareHostValuesByTypeAndOperator()
        {
            Host host = new Host();
            host.Values["version"] = 2.5f;
            host.Values["plan"] = "B";
            host.Values["beta"] = true;
            host.Values["none"] = null;
            Func<Constraint, bool> passes = c =>
            {
                try { ConstraintEvaluator.Assert(new[] { c }, host); return true; }
                catch (ConstraintException) { return false; }
            };

            Assert.True(passes(C(Type.FLOAT, "version", Op.GT, 2f)));
            Assert.False(passes(C(Type.FLOAT, "version", Op.GT, 2.5f)));
            Assert.True(passes(C(Type.FLOAT, "version", Op.GTE, 2.5f)));
            Assert.True(passes(C(Type.FLOAT, "version", Op.LT, 3f)));
            Assert.False(passes(C(Type.FLOAT, "version", Op.LTE, 2f)));
            Assert.True(passes(C(Type.FLOAT, "version", Op.EQ, 2.5f)));
            Assert.False(passes(C(Type.FLOAT, "version", Op.NEQ, 2.5f)));
            // Strings compare by ordinal: "B" (0x42) is before "a" (0x61).
            Assert.True(passes(C(Type.STRING, "plan", Op.LT, "a")));
            Assert.False(passes(C(Type.STRING, "plan", Op.GTE, "a")));
            Assert.True(passes(C(Type.BOOL, "beta", Op.EQ, true)));
            Assert.False(passes(C(Type.BOOL, "beta", Op.NEQ, true)));
            // EXISTS only asks whether the host has the value; a null string counts as missing.
            Assert.True(passes(C(Type.STRING, "plan", Op.EXISTS)));
            Assert.False(passes(C(Type.STRING, "none", Op.EXISTS)));
            Assert.False(passes(C(Type.FLOAT, "missing", Op.EXISTS)));
            // Every constraint must hold.
            Assert.Throws<ConstraintException>(() => ConstraintEvaluator.Assert(new[] { C(Type.BOOL, "beta", Op.EQ, true), C(Type.FLOAT, "version", Op.LT, 1f) }, host));

            Assert.Throws<DeficientConstraintException>(() => ConstraintEvaluator.Assert(C(Type.FLOAT, "missing", Op.GT, 1f), host));
            Assert.Throws<InvalidConstraintException>(() => ConstraintEvaluator.Assert(C(Type.BOOL, "beta", Op.GT, false), host));
            Assert.Throws<InvalidConstraintException>(() => ConstraintEvaluator.Assert(C(Type.FLOAT, "", Op.EXISTS), host));
        }

        [Fact]
        public void TemplateFillsTagsFromCallerAndHostAndRejectsWhatItCannotFill()
        {
            Host host = new Host();
            host.Values["plan"] = "Free";
            MessageTemplate.TryGetValue lookup = host.TryGetTemplateValue;

            Assert.Equal("u1 tx Free", MessageTemplate.Render(" {{ Client.User.ID }} {{client.session_id}} {{ client.Plan }}{{}} ", "tx", "u1", lookup));
            DeficientTemplateException missing = Assert.Throws<DeficientTemplateException>(() => MessageTemplate.Render("{{client.missing}}", "tx", "u1", lookup));
            Assert.Equal("client.missing", missing.Subject);
            Assert.Throws<InvalidTemplateException>(() => MessageTemplate.Render("{{ }} ", "tx", "u1", lookup));
        }

        [Fact]
        public void EventJsonKeepsBackslashesAndCutsNoEscapeInHalf()
        {
            var json = new System.Text.StringBuilder();
            StringUtils.AppendJSONKeyValue(json, "Path", @"C:\dir", 0);
            StringUtils.AppendJSONKeyValue(json, "Cut", @"aaaa\b", 5);
            Assert.Equal(@"""Path"":""C:\\dir"",""Cut"":""aaaa"",", json.ToString());
        }

        [Fact]
        public void CreditAndMessageHistoryPersistInTheRegistry()
        {
            using (RegistryWrapper registry = new RegistryWrapper("HKCU", NewKey(), new ExternalEventLog()))
            {
                using (PersistentCredit credit = new PersistentCredit(registry, "Credit", 2, TimeSpan.FromDays(1)))
                {
                    credit.Use();
                }
                // Spent credit survives a restart within its window; a window that has ended refills.
                using (PersistentCredit credit = new PersistentCredit(registry, "Credit", 2, TimeSpan.FromDays(1)))
                {
                    Assert.Equal(1, credit.Get());
                }
                registry.TrySetValue("Credit", new[] { "0", "1" });
                using (PersistentCredit credit = new PersistentCredit(registry, "Credit", 2, TimeSpan.FromDays(1)))
                {
                    Assert.Equal(2, credit.Get());
                }

                OrderedRegistrySet history = new OrderedRegistrySet(registry, "MessageHistory", 2);
                Assert.True(history.Add("a"));
                Assert.False(history.Add("a"));
                history.Add("b");
                history.Add("c");
                // Reloaded from the registry: the oldest hash fell out of the limit.
                OrderedRegistrySet reloaded = new OrderedRegistrySet(registry, "MessageHistory", 2);
                Assert.True(reloaded.Add("a"));
                Assert.False(reloaded.Add("c"));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Lannera.VSIX.Source.IntelliSense.QuickInfo;
using Lannera.VSIX.Source.IntelliSense.SignatureHelp;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using Constants = Lannera.VSPlugin.Core.Source.Constants;
using Lannera.VSPlugin.Core.Source.Services.Tern;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Text;
using VisualStudioHost;
using Xunit;

namespace Lannera.Tests.Tern
{
    /// <summary>A small Ext app of two classes, one using the other, in the solution of the plug-in's host.</summary>
    public sealed class ShopSolution : IDisposable
    {
        public const string Price = "Ext.define('Shop.util.Price', {\n    /**\n     * Formats an amount of money.\n     */\n    format: function (amount, currency) {\n        return currency + ' ' + amount.toFixed(2);\n    }\n});\n";
        public const string Cart = "Ext.define('Shop.view.Cart', {\n    total: function (items) {\n        return Shop.util.Price.format(items.length * 9.5, 'EUR');\n    }\n});\n";

        public ShopSolution(string ideConfig = null)
        {
            Plugin = new PluginHost();
            Plugin.Folder.Write("Web\\Shop\\app.json", "{ \"name\": \"Shop\" }");
            Plugin.Folder.Write("Web\\Shop\\app.js", "Ext.application({ name: 'Shop' });\n");
            PricePath = Plugin.Folder.Write("Web\\Shop\\app\\util\\Price.js", Price);
            CartPath = Plugin.Folder.Write("Web\\Shop\\app\\view\\Cart.js", Cart);
            if (ideConfig != null)
            {
                Plugin.Folder.Write(".lannera\\ide\\config.json", ideConfig);
            }
        }

        public PluginHost Plugin { get; }
        public string PricePath { get; }
        public string CartPath { get; }
        public IParserClient Tern => Plugin.Get<IParserClient>();
        public int FormatInCart => Cart.IndexOf("format", StringComparison.Ordinal) + 3;

        public void StartParser()
        {
            var parser = Plugin.Get<IParserService>();
            parser.StartParser(Plugin.Folder.Path);
            Assert.True(Wait.For(() => parser.IsReady && parser.GetParsingProgress() == 100));
        }

        public void Dispose() => Plugin.Dispose();
    }

    public class TernTests
    {
        private static TernService TernServiceWith(PluginHost plugin, List<string> logged, List<string> messages)
        {
            var logger = new StandIn<ILogger>()
                .On("Info", args => { logged.Add(args[0] as string); return null; })
                .On("Error", args => { logged.Add(args[0] as string); return null; });
            var messageBox = new StandIn<IMessageBox>().On("ShowMessage", args => { messages.Add((string)args[0]); return null; });
            return new TernService(plugin.Get<IFileManager>(), plugin.Get<IProcessFactory>(), plugin.Get<IStatusBar>(), logger.Object,
                plugin.Get<ILicenseService>(), messageBox.Object);
        }

        [Fact]
        public void TheParserStartsShowsItsProgressAndStopsGracefully()
        {
            using (var shop = new ShopSolution())
            {
                var logged = new List<string>();
                var parser = TernServiceWith(shop.Plugin, logged, new List<string>());

                parser.StartParser(shop.Plugin.Folder.Path);
                Assert.True(Wait.For(() => parser.IsReady && logged.Any(line => line == "Parsed 3 files")));
                Thread(500);
                var status = shop.Plugin.Folder.Combine(".lannera", "temp", ".ide", "status.json");
                File.WriteAllText(status, "{ \"pctComplete\": 40 }");
                Assert.True(Wait.For(() => shop.Plugin.Log.ToString().Contains(Texts.ParsingJSFiles + " 40/100")));
                Assert.True(parser.IsParsing);
                File.WriteAllText(status, "{ \"pctComplete\": 100 }");
                Assert.True(Wait.For(() => shop.Plugin.Host.StatusText == Texts.Ready));

                parser.StopParser();

                Assert.False(parser.IsStarted);
                Assert.True(Wait.For(() => logged.Contains("Tern server stopped")));
            }
        }

        [Fact]
        public void WhileParsingTheParserIsKilledAndRestartedOnAnotherRun()
        {
            using (var shop = new ShopSolution())
            {
                var logged = new List<string>();
                var parser = TernServiceWith(shop.Plugin, logged, new List<string>());
                parser.StartParser(shop.Plugin.Folder.Path);
                Assert.True(Wait.For(() => parser.IsReady));
                Thread(500);
                File.WriteAllText(shop.Plugin.Folder.Combine(".lannera", "temp", ".ide", "status.json"), "{ \"pctComplete\": 50 }");

                parser.RestartParser(shop.Plugin.Folder.Path);
                Assert.True(Wait.For(() => parser.IsReady && parser.GetParsingProgress() == 100));
                parser.StopParser();

                Assert.True(Wait.For(() => logged.Contains("Tern server stopped")));
                Thread(500);
                Assert.Equal(1, logged.Count(line => line == "Tern server stopped"));
            }
        }

        [Theory]
        [InlineData("{ invalid", "InvalidIdeConfigFile")]
        [InlineData("{ \"include\": 5 }", "TernExitedWithError")]
        public void AFailingParserShowsItsError(string ideConfig, string error)
        {
            using (var shop = new ShopSolution(ideConfig))
            {
                var messages = new List<string>();
                var parser = TernServiceWith(shop.Plugin, new List<string>(), messages);

                parser.StartParser(shop.Plugin.Folder.Path);

                Assert.True(Wait.For(() => messages.Count > 0));
                Assert.StartsWith(Errors.ResourceManager.GetString(error).Split('\'')[0], messages.Single());
                Assert.False(parser.IsStarted);
                Assert.True(File.Exists(shop.Plugin.Folder.Combine(".lannera", "temp", ".ide", "status.json")));
                Thread(1000);
            }
        }

        [Fact]
        public void AParserEndingBeforeItWritesItsStatusIsNotWatched()
        {
            using (var shop = new ShopSolution())
            {
                var parser = TernServiceWith(shop.Plugin, new List<string>(), new List<string>());
                parser.StartParser(shop.Plugin.Folder.Path);
                ((IProcess)typeof(TernService).GetField("_ternProcess", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(parser)).Kill();

                // the status is awaited for five seconds
                Thread(6000);

                Assert.False(parser.IsStarted);
                Assert.False(Directory.Exists(shop.Plugin.Folder.Combine(".lannera", "temp", ".ide")));
            }
        }

        [Fact]
        public void TernAnswersCompletionsDefinitionDocumentationTypeAndNamespace()
        {
            using (var shop = new ShopSolution())
            {
                shop.StartParser();
                var tern = shop.Tern;
                var format = shop.FormatInCart;

                Assert.Equal("format", tern.GetCompletions(shop.CartPath, format).Single().Name);
                var definition = tern.GetDefinition(shop.CartPath, format);
                Assert.Equal(shop.PricePath.Replace('\\', '/'), definition.File);
                Assert.Equal(4, definition.Start.Line);
                Assert.Equal("Formats an amount of money.", tern.GetDocumentation(shop.CartPath, format).Doc);
                var type = tern.GetType(shop.CartPath, format, true);
                Assert.Equal("function()", type.Type);
                Assert.Equal(new[] { "amount", "currency" }, type.Params.Select(p => p.Name));
                Assert.Equal("string", type.Return.Type);
                Assert.Equal("https://docs.vendor.example/extjs/Ext.html#method-define", tern.GetDocumentation(shop.CartPath, 6).Url);
                Assert.Equal("Shop.view", tern.GetNamespace(Path.GetDirectoryName(shop.CartPath)));
                Assert.Equal("Shop.view.main", tern.GetNamespace(shop.Plugin.Folder.Combine("Web", "Shop", "classic", "src", "view", "main")));
            }
        }

        [Fact]
        public void FileUpdatesRemovalsAndRenamesReachTern()
        {
            using (var shop = new ShopSolution())
            {
                shop.StartParser();
                var tern = shop.Tern;
                var cart = ShopSolution.Cart.Replace("Price.format", "Tax.rate");
                var rate = cart.IndexOf("rate", StringComparison.Ordinal) + 2;
                var tax = shop.Plugin.Folder.Combine("Web", "Shop", "app", "util", "Tax.js");
                var vat = shop.Plugin.Folder.Combine("Web", "Shop", "app", "util", "Vat.js");

                tern.UpdateFile(shop.CartPath, cart);
                tern.UpdateFile(tax, "Ext.define('Shop.util.Tax', { rate: 0.2 });");
                Assert.Equal("number", tern.GetType(shop.CartPath, rate).Type);
                tern.RenameFile(vat, tax, "Ext.define('Shop.util.Tax', { rate: 0.2 });");
                Assert.Equal(vat.Replace('\\', '/'), tern.GetDefinition(shop.CartPath, rate).File);
                tern.RemoveFile(vat);

                Assert.Equal("?", tern.GetType(shop.CartPath, rate).Type);
            }
        }

        [Fact]
        public void ARunningServerNamedByVsTernPortIsUsed()
        {
            using (var shop = new ShopSolution())
            {
                var port = new Random().Next(51000, 52000);
                var server = Process.Start(new ProcessStartInfo(Path.Combine(Constants.WorkingDirectory, "Tern", "tern-win64.exe"),
                    "--port " + port + " --dir \"" + shop.Plugin.Folder.Path + "\" --license none --app vs") { UseShellExecute = false });
                Environment.SetEnvironmentVariable("VS_TERN_PORT", port.ToString());
                try
                {
                    var parser = shop.Plugin.Get<IParserService>();
                    parser.StartParser(shop.Plugin.Folder.Path);
                    Assert.True(Wait.For(() => parser.IsReady && parser.GetParsingProgress() == 100));

                    Assert.Equal(port, parser.Port);
                    Assert.True(Wait.For(() => shop.Tern.GetCompletions(shop.CartPath, shop.FormatInCart).Count == 1));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("VS_TERN_PORT", null);
                    server.Kill();
                }
            }
        }

        [Fact]
        public void QueriesNeedAStartedServerAJavaScriptFileAndAValidRequest()
        {
            using (var shop = new ShopSolution())
            {
                Assert.Empty(shop.Tern.GetCompletions(shop.CartPath, shop.FormatInCart));
                Assert.Null(shop.Tern.GetType(shop.CartPath, shop.FormatInCart));
                Assert.Null(shop.Tern.GetNamespace(shop.Plugin.Folder.Path));

                shop.StartParser();

                Assert.Empty(shop.Tern.GetCompletions(shop.Plugin.Folder.Combine("Web", "Web.csproj"), 3));
                Assert.Null(shop.Tern.GetDefinition(shop.Plugin.Folder.Combine("Web", "styles.scss"), 3));
                var exception = Assert.Throws<TernException>(() => shop.Tern.GetType(shop.Plugin.Folder.Combine("Web", "missing.js"), 1));
                Assert.False(string.IsNullOrEmpty(exception.TernMessage));
            }
        }

        [Fact]
        public void TheFileMonitorSendsChangesOfTheSolutionAndItsExternalPaths()
        {
            using (var outside = new TempFolder())
            using (var shop = new ShopSolution("{ \"include\": [\"" + outside.Path + "\"] }"))
            {
                shop.StartParser();
                var monitor = shop.Plugin.Get<IFileMonitor>();
                var tern = shop.Tern;
                var cart = ShopSolution.Cart.Replace("Price.format", "Tax.rate");
                var rate = cart.IndexOf("rate", StringComparison.Ordinal) + 2;
                monitor.Initialize(shop.Plugin.Folder.Path, true);
                File.WriteAllText(shop.CartPath, cart);

                outside.Write("Tax.js", "Ext.define('Shop.util.Tax', { rate: 0.2 });");
                Assert.True(Wait.For(() => tern.GetType(shop.CartPath, rate).Type == "number"));
                File.Delete(outside.Combine("Tax.js"));
                Assert.True(Wait.For(() => tern.GetType(shop.CartPath, rate).Type == "?"));

                monitor.Suspend();
                outside.Write("Tax.js", "Ext.define('Shop.util.Tax', { rate: 0.2 });");
                Thread(1500);
                Assert.Equal("?", tern.GetType(shop.CartPath, rate).Type);
                monitor.Enable();
                File.AppendAllText(outside.Combine("Tax.js"), "\n");
                Assert.True(Wait.For(() => tern.GetType(shop.CartPath, rate).Type == "number"));

                // a file renamed and gone at once: its read ends instead of retrying for ever
                var read = shop.Plugin.Get<IFileManager>().ReadAllTextFromFileAsync(outside.Combine("Gone.js"));
                var ended = read.ContinueWith(task => task.IsFaulted);
                Assert.True(ended.Wait(5000) && ended.Result);
                monitor.Close();
            }
        }

        [Fact]
        public void QuickInfoShowsTheTypeOfTheWordUnderTheCaret()
        {
            using (var shop = new ShopSolution())
            {
                shop.StartParser();
                var host = shop.Plugin.Host;
                host.Items.Open(shop.CartPath);
                // the pointer rests on Cart while Price is the active document
                host.Items.Open(shop.PricePath);
                host.Editor.Caret = shop.FormatInCart;
                var buffer = host.Editor.Buffer(shop.CartPath);
                var provider = new QuickInfoSourceProvider { NavigatorService = host.Editor.NavigatorService, ServiceProvider = host.ServiceProvider };
                var content = new List<object>();

                provider.TryCreateQuickInfoSource(buffer).AugmentQuickInfoSession(host.Editor.QuickInfoSession(buffer), content, out var span);

                Assert.Equal("fn(amount: number, currency: string) -> string", content.Single());
                Assert.Equal("format", span.GetText(buffer.CurrentSnapshot));
                Assert.Equal("number", shop.Tern.GetType(shop.PricePath, ShopSolution.Price.LastIndexOf("amount", StringComparison.Ordinal) + 2).Type);
            }
        }

        [Fact]
        public void TypingAnOpeningParenthesisShowsTheSignature()
        {
            using (var shop = new ShopSolution())
            {
                var checkout = shop.Plugin.Folder.Write("Web\\Shop\\app\\view\\Checkout.js", "Ext.define('Shop.view.Checkout', {\n    pay: function () {\n        return Shop.util.Price.format\n    }\n});\n");
                shop.StartParser();
                var host = shop.Plugin.Host;
                host.Items.Open(checkout);
                host.Editor.Caret = File.ReadAllText(checkout).IndexOf("format", StringComparison.Ordinal) + 6;
                host.Editor.SignatureHelpSources.Add(new SignatureHelpSourceProvider());
                var filters = new List<IOleCommandTarget>();
                var handler = new SignatureHelpCommandHandler(host.Editor.TextViewAdapter(checkout, filters), host.Editor.TextView(checkout), host.Editor.SignatureHelpBroker, host.ServiceProvider);

                host.Editor.Type(handler, '(');

                Assert.Contains("format(\n", host.Items.TextOf(checkout));
                Assert.Contains("[signature help] format(amount: number, currency: string) -> string", shop.Plugin.Log.ToString());
                host.Editor.Type(handler, ')');
                Assert.Contains("[signature help] dismissed", shop.Plugin.Log.ToString());

                // '(' typed before an existing call: the signature applies up to the end of its line, not of the file
                var wrap = shop.Plugin.Folder.Write("Web\\Shop\\app\\view\\Wrap.js", "Ext.define('Shop.view.Wrap', {\n    pay: function (total) {\n        return Shop.util.Price.format(Math.abs(total);\n    }\n});\n");
                host.Items.Open(wrap);
                host.Editor.Caret = File.ReadAllText(wrap).IndexOf("Math", StringComparison.Ordinal);
                var signature = host.Editor.SignatureHelpBroker.TriggerSignatureHelp(host.Editor.TextView(wrap)).Signatures.Single();
                Assert.Equal("Math.abs(total);", signature.ApplicableToSpan.GetText(host.Editor.Buffer(wrap).CurrentSnapshot));
            }
        }

        private static void Thread(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);
    }
}

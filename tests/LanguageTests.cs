/*
 * Checks the game's translations by calling LangProvider's private parser through reflection on a
 * fresh instance, and by starting the game under a chosen UI culture to read the translated touch
 * prompt. FindRoot walks up from the test binaries to the first folder holding both src and
 * scenes, and the language files are read from there. OnMachine puts back the previous culture
 * even when the assertion inside fails, so later tests see the machine's own culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Utils;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LanguageTests : MenuTestBase
	{
		private static readonly string ProjectRoot = FindRoot(AppContext.BaseDirectory);

		private static string FindRoot(string dir)
		{
			// Recursion stops at the first ancestor with both folders; if none has them,
			// GetDirectoryName finally returns null and Path.Combine throws.
			return Directory.Exists(Path.Combine(dir, "src")) && Directory.Exists(Path.Combine(dir, "scenes")) ? dir : FindRoot(Path.GetDirectoryName(dir));
		}

		/// <summary>LangProvider's own parsing, on a fresh instance.</summary>
		private static Dictionary<string, string> Parse(string text)
		{
			// The true argument lets Activator use the non-public constructor.
			object provider = Activator.CreateInstance(typeof(LangProvider), true);
			typeof(LangProvider).GetMethod("FillDictionary", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(provider, new object[] { text });
			return (Dictionary<string, string>)typeof(LangProvider).GetField("sentenceDictionary", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(provider);
		}

		private static string FileText(string file, string key)
		{
			return Parse(File.ReadAllText(Path.Combine(ProjectRoot, "Resources", "Lang", file)))[key];
		}

		/// <summary>A start of the game up to the translated touch prompt.</summary>
		private static string Prompt()
		{
			Host.Start("intro_scene");
			Host.RunSeconds(1.1f);
			Host.Tap(new Vector2(360, 640));
			return GameScenes.Canvas.GetComponentInChildren<IntroManager>().TouchAgainText.text;
		}

		private static void OnMachine(string culture, Action run)
		{
			CultureInfo machine = CultureInfo.CurrentUICulture;
			CultureInfo.CurrentUICulture = new CultureInfo(culture);
			try
			{
				run();
			}
			finally
			{
				CultureInfo.CurrentUICulture = machine;
			}
		}

		[Fact]
		public void TheGameStartsInTheMachineLanguageAndAStartLaterKeepsIt()
		{
			string[] cultures = { "pt-BR", "es-ES", "de-DE" };
			string[] files = { "pt-br", "es-es", "en-us" };
			for (int i = 0; i < cultures.Length; i++)
			{
				UseDevice("device" + i);
				// Each culture gets its own device so no stored language carries over; de-DE has
				// no file of its own and is expected to show the en-us text.
				OnMachine(cultures[i], () => Assert.Equal(FileText(files[i], "L0366"), Prompt()));
			}
			UseDevice("device0");
			// Back on device0 under es-ES, the Portuguese prompt shows the language picked at the
			// first start is kept over the machine's.
			OnMachine("es-ES", () => Assert.Equal(FileText("pt-br", "L0366"), Prompt()));
		}

		[Fact]
		public void ALanguageChosenInTheSettingsIsUsedFromTheNextStart()
		{
			OnMachine("en-US", () =>
			{
				StartMenu();
				Host.Click("SettingsButton");
				Host.Click("SpanishToggle");
				// Spanish shows key L0026 and French then shows L0033, while the stored value
				// stays 2, which the next start turns into the es-es prompt.
				Assert.True(Shows(Text("L0026")));
				Host.Click("FrenchToggle");
				Assert.True(Shows(Text("L0033")));
				Assert.Equal("2", PlayerPrefs.GetString("language", ""));
				Assert.Equal(FileText("es-es", "L0366"), Prompt());
			});
		}

		[Fact]
		public void ALineIsSplitAtItsFirstEqualsBlankLinesAreSkippedAndAMissingEqualsOrARepeatedKeyIsRefused()
		{
			// Split at the first '=': a=b=c yields key a with value b=c; the blank line and the
			// trailing newline in the second text are skipped.
			Assert.Equal("b=c", Parse("a=b=c\nd=e")["a"]);
			Assert.Equal("e", Parse("a=b\n\nd=e\n")["d"]);
			// Reflection wraps the parser's exception in TargetInvocationException, so that is the
			// type the refusals are checked for.
			Assert.Throws<TargetInvocationException>(() => Parse("a=b\nno separator"));
			Assert.Throws<TargetInvocationException>(() => Parse("a=b\na=c"));
		}

		[Fact]
		public void EveryKeyInTheCodeAndTheScenesIsInTheThreeLanguageFiles()
		{
			// Collects every quoted key of the form L plus four digits in the .cs files under src
			// and scenes.
			IEnumerable<string> keys = new[] { "src", "scenes" }
				.SelectMany(folder => Directory.GetFiles(Path.Combine(ProjectRoot, folder), "*.cs", SearchOption.AllDirectories))
				.SelectMany(file => Regex.Matches(File.ReadAllText(file), "\"(L\\d{4})\"").Select(m => m.Groups[1].Value))
				.Distinct().ToList();
			// Guards against the pattern or the paths matching nothing, which would let the
			// per-file check pass with no keys at all.
			Assert.NotEmpty(keys);
			foreach (string file in new[] { "pt-br", "en-us", "es-es" })
			{
				Dictionary<string, string> texts = Parse(File.ReadAllText(Path.Combine(ProjectRoot, "Resources", "Lang", file)));
				Assert.Empty(keys.Except(texts.Keys));
			}
		}
	}
}

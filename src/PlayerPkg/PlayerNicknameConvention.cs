/*
 * Checks whether a proposed nickname is acceptable and reports the outcome through a byte code.
 * Blank names and names matching any forbidden pattern are rejected locally. Otherwise the cloud
 * database is asked whether the name is taken.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Assets.Scripts.Core;

namespace Assets.Scripts.PlayerPkg {
	public class PlayerNicknameConvention {

		private static string FORBIDDEN_NAMES_LIST_FILE = "forbiddenNames";

		/// <summary>
		/// Created when the class is first used, so the forbidden-names resource is loaded at that
		/// moment.
		/// </summary>
		private static PlayerNicknameConvention instance = new PlayerNicknameConvention();
		public static PlayerNicknameConvention Instance {
			get {
				return instance;
			}
			private set { }
		}

		private Regex[] forbiddenWordsList;

		/// <summary>
		/// Each line of the resource becomes a case-insensitive regular expression; blank lines
		/// are skipped, as their empty pattern would match every name.
		/// </summary>
		public PlayerNicknameConvention() {
			TextAsset txt = Resources.Load(FORBIDDEN_NAMES_LIST_FILE) as TextAsset;
			string[] lines = txt.text.Split(new char[]{'\n', '\r'}, System.StringSplitOptions.RemoveEmptyEntries);

			forbiddenWordsList = new Regex[lines.Length];
			for (int i = 0; i < lines.Length; i++) {
				lines[i] = lines[i].Replace("\n", string.Empty).Replace("\r", string.Empty);
				forbiddenWordsList[i] = new Regex(lines[i], RegexOptions.IgnoreCase);
			}
		}

		/// <summary>
		/// Codes: 1 is blank, 2 is forbidden, 3 is taken or lookup failed (with the error text
		/// passed along), 0 is available. Codes 0 and 3 arrive from the database callback, so they
		/// may come after this method has returned.
		/// </summary>
		public void CheckNickname(string nickname, UnityEngine.Events.UnityAction<byte, string> callback) {
			if (nickname.Trim().Equals(string.Empty)) {
				callback.Invoke(1, null);
				return;
			}
			if (this.HasForbiddenWords(nickname)) {
				callback.Invoke(2, null);
				return;
			}
			//disalow name registry
			AwsCloudManager.Instance.GetDatabase().CheckNameExists(nickname, (exists, error) => {
				if (error != null) {
					callback.Invoke(3, error);
				} else if (exists) {
					callback.Invoke(3, null);
				} else {
					callback.Invoke(0, null);
				}
			});
		}

		private bool HasForbiddenWords(string nickname) {
			for (int i = 0; i < forbiddenWordsList.Length; i++) {
				// A pattern can match anywhere inside the name, not just the whole name. The first
				// match ends the search.
				if (forbiddenWordsList[i].IsMatch(nickname)) {
					return true;
				}
			}

			return false;
		}
	}
}

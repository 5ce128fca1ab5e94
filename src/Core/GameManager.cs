/*
 * Coordinates the game's lifetime as one persistent object. It picks the interface language,
 * starts whichever menu or level manager the first scene holds, and moves between the menu and
 * main scenes behind a black-screen transition. Game data is saved before each move. Player
 * progress lives in a lazily created PlayerData that the cloud game store loads and saves. The
 * current user record is built once from that data and then completed by asynchronous cloud and
 * Facebook profile lookups. Facebook login, logout, invites and score sharing go through here, and
 * their outcomes are written to the log.
 */
using Assets.Scripts.Core.Social;
using Assets.Scripts.GUI;
using Assets.Scripts.MainMenu;
using Assets.Scripts.Utils;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Environment.Map;

using UnityEngine;
using Assets.Scripts.FX;
using Assets.Scripts.Analytics;

namespace Assets.Scripts.Core
{
	class GameManager : MonoBehaviour
	{
		private const string INTRO_SCENE = "intro_scene";
		private const string MENU_SCENE = "menu_scene";
		private const string MAIN_SCENE  = "main_scene";
		
		/// <summary>
		/// Set by the first instance that wakes; any later instance destroys its own GameObject in
		/// Awake.
		/// </summary>
		public static GameManager Instance;
		
		/// <summary>
		/// Stays null until the first GetCurrentUser call builds it in LoadCurrentUser.
		/// </summary>
		private AlroniaUser currentUser;
		
		public PlayerData MainPlayerData
		{
			get
			{
				// The object is created on first access, so the property never returns null. The
				// cloud load is only requested when a cloud manager already exists.
				if (mainPlayerData == null)
				{
					mainPlayerData = new PlayerData();
					
					// Recarrega dados do player caso esteja limpo
					if (AwsCloudManager.Instance != null) 
					{
						AwsCloudManager.Instance.GetGameStore().Load();
					}
				}
				
				return mainPlayerData;
			}
			private set 
			{
				mainPlayerData = value;
			}
		}
		
		private PlayerData mainPlayerData;
		
		/// <summary>
		/// The language setup runs before the singleton check, so a duplicate instance still
		/// applies it before being destroyed.
		/// </summary>
		private void Awake()
		{
			// Carregamento inicial do idioma do cliente
			if (GamePreferences.LANGUAGE_DEFINED.GetValue())
			{
				LangProvider.Instance.LoadLanguage((Language) GamePreferences.LANGUAGE.GetValue());
			}
			else
			{
				// On first launch the detected system language is stored as a byte, and the flag
				// is set so later launches reuse it.
				GamePreferences.LANGUAGE.SetValue((byte) LangProvider.Instance.LoadSystemLanguage());
				GamePreferences.LANGUAGE_DEFINED.SetValue(true);
			}
		
			if(Instance == null) 
			{
				Instance = this;
			}
			else 
			{
				Destroy(gameObject);
			}
			
			DontDestroyOnLoad(this);
		}
		
		/// <summary>
		/// Runs as a coroutine so it can wait one frame, which lets other managers in the scene
		/// finish their own setup first. A menu manager takes priority over a level manager when
		/// both exist.
		/// </summary>
		private System.Collections.IEnumerator Start()
		{
			// ESTE CODIGO NÃO PODE SER COLOCADO NA CAIXA PRETA, POIS PRECISA SER EXECUTADO APOS CARREGAR 
			// OS MENUS E MANAGERS DA STARTSCENE -> MAINMENU; OU LEVELMANAGER -> MAINMENU; DEVIDO AO ORDER EXECUTION CONFIG

			yield return new WaitForEndOfFrame ();

			// Carregamento inicial do menu principal
			if (MainMenuManager.Instance != null)
			{
				MainMenuManager.Instance.StartManager ();
			}
			else if (LevelManager.Instance != null)
			{
				LevelManager.Instance.StartManager ();
			}

			LoadGameData ();
			// The back-key listener is registered only once, here, because this object survives
			// scene loads.
			InputController.Instance.AddListener (new GameQuitListener ());
		}
		
		public void Play()
		{
			// Desfoca o menu e finaliza o mesmo
			if (MainMenuManager.Instance != null)
			{
				MainMenuManager.Instance.FinishManager ();
			}
			
			// Salva o progresso ate o momento
			SaveGameData ();

			// The scene load starts only after the black screen has fully shown, and the level
			// manager starts only after the load finishes.
			CameraBlackScreenTransition.Instance.Show (() => {
				StartCoroutine (LoadWaitCall(MAIN_SCENE, StartLevelManager));
			});
		}

        /// <summary>
        /// Parameterless continuation that LoadWaitCall invokes once the new scene has loaded.
        /// </summary>
        private delegate void CallBack();

        /// <summary>
        /// The optional callback is invoked only on a successful login; on failure only a warning
        /// is logged.
        /// </summary>
        public void LoginFacebook(SocialNetworkDelegate<ISocialLoginResult> callback = null)
		{
			FacebookSocialNetwork.Instance.Login(result => 
                {
					if (result.Error != null)
					{
                        Debug.LogWarning("Login do Facebook não efetuado: " + result.Error);
					}
                    else
                    {
						Debug.Log("Facebook logado com sucesso!");	
						
						// The cloud login must come first, because the identity id read on the
						// next line comes from the credentials it updates.
						AwsCloudManager.Instance.GetAuthenticator().Login(result.CognitoKey, result.Token);
						currentUser.User = AwsCloudManager.Instance.GetCredentials().GetIdentityId();
						
						LoadSocialProfileAndMerge();

                        // Callback
						if (callback != null)
						{
							callback (result);
						}
                    }
                }
            );
		}
		
		public void LogoutFacebook()
		{
			FacebookSocialNetwork.Instance.Logout(result =>
                {
					if (result.Error != null)
					{
                        Debug.LogWarning("Logout do Facebook não efetuado: " + result.Error);
					}
                    else
                    {
                        Debug.Log("Facebook desconectado com sucesso!");	
						AwsCloudManager.Instance.GetAuthenticator().Logout(result.CognitoKey);
                    }
                }
            );
		}

        public void SendInvite()
        {
            // Does nothing, and reports nothing, when Facebook is not logged in; ShareScore below
            // follows the same rule.
            if (FacebookSocialNetwork.Instance.IsLoggedIn())
            {
                FacebookSocialNetwork.Instance.SendInvite(result =>
                    {
                        if (result.Error != null)
                        {
                            Debug.LogWarning("Convite do Facebook não efetuado: " + result.Error);
                        }
                        else if (result.Cancelled)
                        {
                            Debug.Log("Convite do Facebook cancelado!");
                        }
                        else
                        {
                            Debug.Log("Convite do Facebook efetuado com sucesso!");    
                        }
                    }
                );
            }
        }

        public void ShareScore()
        {
            if (FacebookSocialNetwork.Instance.IsLoggedIn())
            {
                // Shares the stored highest score read through MainPlayerData, which creates the
                // player data if it is still empty.
                FacebookSocialNetwork.Instance.ShareScore(MainPlayerData.HighestDataPoints.GetValue(), result =>
                    {
                        if (result.Error != null)
                        {
                            Debug.LogWarning("Compartilhamento do score no Facebook não efetuado: " + result.Error);
                        }
                        else if (result.Cancelled)
                        {
                            Debug.Log("Compartilhamento do score no Facebook cancelado!");
                        }
                        else
                        {
                            Debug.Log("Compartilhamento do score no Facebook efetuado com sucesso!");    
                        }
                    }
                );
            }
        }
		
		public void LoginGoogle()
		{
		}
		
		public void LogoutGoogle()
		{
		}
		
		#region Save/Load Provider
		
		public void LoadGameData()
		{
			// Cloud synchronization runs before the local load, so the load sees the synchronized
			// store.
			SyncronizeWithCloud();

			AwsCloudManager.Instance.GetGameStore().Load();
		}
		
		public void SaveGameData()
		{
			AwsCloudManager.Instance.GetGameStore().Save();
		}
		
		public void SyncronizeWithCloud()
		{
			AwsCloudManager.Instance.GetGameStore().Syncronize();
			// Ranking data is saved as part of every synchronization.
			AwsCloudManager.Instance.GetRanking().Save();
		}
		
		#endregion
		
		#region Scene Manager
		
		private void StartLevelManager()
		{
			CameraBlackScreenTransition.Instance.Hide ();
			
			LevelManager.Instance.StartManager();	
		}
		
		public void StopPlay()
		{
			// The argument distinguishes the two exit paths: 0 is used here and 1 in
			// StopPlayToHangar.
			AlroniaAnalytics.LogExitToMenu (0);

			SaveGameData ();

			CameraBlackScreenTransition.Instance.Show (() => {
				StartCoroutine (LoadWaitCall(MENU_SCENE, BackToMenu));
			});
		}

		public void StopPlayToHangar()
		{
			AlroniaAnalytics.LogExitToMenu (1);

			SaveGameData ();
			
			CameraBlackScreenTransition.Instance.Show (() => {
				StartCoroutine (LoadWaitCall(MENU_SCENE, BackToHangar));
			});
		}

		public void PlayMenu()
		{
			// Unlike the exits from play, this path neither saves nor shows the black screen.
			StartCoroutine (LoadWaitCall (MENU_SCENE, () => {
				MainMenuManager.Instance.StartManager();
				
			}));
		}

		private void BackToHangar()
		{	
			// BackToMenu hides the black screen and restarts the menu first, so the hangar opens
			// on top of an active menu.
			BackToMenu();
			
			// Ativa o hangar
			MainMenuManager.Instance.ShowHangar();
		}
		
		private void BackToMenu()
		{
			CameraBlackScreenTransition.Instance.Hide ();

			MainMenuManager.Instance.StartFromMenu();
		}
		
		public void ExitGame()
		{
			SaveGameData ();
			SyncronizeWithCloud ();
			
			Application.Quit();
		}
		
		private System.Collections.IEnumerator LoadWaitCall(string sceneName, CallBack callback)
		{
			Application.LoadLevel (sceneName);
			
			// Polls once per frame end until the level finishes loading, so the callback sees the
			// new scene's managers.
			while (Application.isLoadingLevel) 
			{
				yield return new WaitForEndOfFrame();
			}
			
			callback();
		}
		
		#endregion
		
		#region  Authentication
		
		public AlroniaUser GetCurrentUser()
		{
			LoadCurrentUser ();

			return currentUser;
		}
		
		private void LoadCurrentUser()
		{
			if (currentUser == null) 
			{

				// The Facebook and Google ids start as "-1" until the cloud profile fills them.
				// currentUser is assigned before LoadGameData, so any call back into
				// GetCurrentUser during the load finds it set and does not rebuild it.
				currentUser = new AlroniaUser 
				{
					User = AwsCloudManager.Instance.GetCredentials().GetIdentityId(),
					FacebookID = "-1",
					GoogleID = "-1"
				};

				LoadGameData();

				currentUser.FirstName = MainPlayerData.Nickname;
				currentUser.Data = RankingSaveBuilder.Build(MainPlayerData);
				currentUser.HighestDatapoints = MainPlayerData.HighestDataPoints.GetValue();

				// The lookup is asynchronous, so GetCurrentUser can return before the ids below
				// are copied in.
				AwsCloudManager.Instance.GetDatabase().LoadProfile(currentUser.User, (user, error) => 
					{
						// On error the Facebook merge is skipped. On success it runs even when no
						// stored profile was found.
						if (error != null)
						{
							Debug.LogWarning("Falha ao carregar perfil: " + error);
						}
						else
						{
							if (user != null)
							{
								currentUser.FacebookID = user.FacebookID;
								currentUser.GoogleID = user.GoogleID;
								
								Debug.Log("Perfil carregado com sucesso do AWS!");
							}
							
							// Verifica o profile do Social Network
							LoadSocialProfileAndMerge();
						}	
					}
				);
			}
		}
		
		private void LoadSocialProfileAndMerge()
		{
			// Profile do Facebook
			if (FacebookSocialNetwork.Instance.IsLoggedIn())
			{
				FacebookSocialNetwork.Instance.LoadProfile(result => 
					{
						if (result.Error != null)
						{
							Debug.LogWarning("Falha ao carregar perfil do Facebook: " + result.Error);
						}
						else
						{
							MergeProfile(result.Profile, currentUser);
							
							Debug.Log("Perfil do Facebook carregado com sucesso: " + currentUser.FirstName);
						}	
					}
				);
			}
		}
		
		private static void MergeProfile(ISocialProfile profile, AlroniaUser user)
		{
			// The Facebook id is only overwritten when the profile has one. The profile is saved
			// in every case.
			if (profile.Id != null)
			{
				user.FacebookID = profile.Id;
			}
			
			AwsCloudManager.Instance.GetDatabase().SaveProfileInOtherThread(user);
		}
		
		#endregion
		
		#region  Private Classes
		
		private class GameQuitListener : IInputBackListener
		{
			
			public void OnBackKeyPress()
			{
				// Only the first action exits, saving and synchronizing before quitting; the other
				// two choices do nothing.
				ModalPanel.Instance.Choice(LangProvider.GetText("L0080"),
					() => {
						GameManager.Instance.ExitGame();
					},
					() => {},
					() => {}
				);
			}
		}
		
		#endregion
	}
}

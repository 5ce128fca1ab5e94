/*
 * Runs one shared dialog with a question, up to three buttons and an optional toggle. ShowChoice
 * only stores the details, and the next Update builds the dialog through NewChoice; NewChoice and
 * Choice build it at once. Every button first closes the panel, then runs its caller's action.
 * Closing hides the panel, unregisters it from InputController and raises OnAfterHideEvent. While
 * open, the panel is registered with InputController, and the back key closes it before running
 * backKeyAction.
 */
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.FX;

namespace Assets.Scripts.GUI {
	public class ModalPanel : MonoBehaviour, IInputBackListener {

		// Texto para os botões padrões
		public const string YES_BUTTON_TEXT = "L0009";
		public const string NO_BUTTON_TEXT = "L0010";

		// Componentes de UI que receberão as informações
		public Text question;
		public Button button1, button2, button3;
		public Toggle toggle;
		public Text button1Text, button2Text, button3Text, toggleText;
		public AudioClip showModalAudio;

		private UnityAction backKeyAction;

		// Objeto principal
		public GameObject modalPanelObject;

		public static ModalPanel Instance;

		// Usado pela tela de loading para não afetar as dependências do jogo
		public UnityAction OnBeforeShowEvent { get; set; }
		public UnityAction OnAfterHideEvent { get; set; }

		private ModalPanelDetails modalDetails;

		/// <summary>
		/// The instance that becomes Instance hides the panel at startup; duplicates destroy
		/// themselves.
		/// </summary>
		void Awake()
		{
			if (Instance == null)
			{
				ModalPanel.Instance = this;
				this.modalPanelObject.SetActive(false);
			}
			else
			{
				Destroy(this.gameObject);
			}
		}

		void Update()
		{
			//Horrível, mas tem que ser na main thread do Unity
			if(this.modalDetails != null)
			{
				// If ShowChoice is called more than once before this runs, only the last details
				// are shown.
				this.NewChoice(this.modalDetails);
				this.modalDetails = null;
			}
		}

		/// <summary>
		/// Defers the dialog to Update so the UI is built on Unity's main thread; the panel opens
		/// on the next frame.
		/// </summary>
		public void ShowChoice(ModalPanelDetails details)
		{
			this.modalDetails = details;
		}

		public void NewChoice(ModalPanelDetails details)
		{
			if (this.OnBeforeShowEvent != null) {
				this.OnBeforeShowEvent ();
			}

			// Habilita o objeto da Tela Modal e reseta os valores dos botões
			this.modalPanelObject.SetActive (true);

			// Every part starts hidden so nothing from a previous dialog stays visible; only the
			// parts present in details are shown again.
			this.button1.gameObject.SetActive(false);
			this.button2.gameObject.SetActive(false);
			this.button3.gameObject.SetActive (false);
			this.toggle.gameObject.SetActive(false);

			this.question.text = details.question;

			// button1Details is used without a null check, so it is required. Clearing listeners
			// keeps earlier dialogs' actions from firing.
			this.button1.onClick.RemoveAllListeners();
			// Closing is added before the caller's action, so the action can open a new dialog.
			this.button1.onClick.AddListener(() => this.ClosePanel());
			this.button1.onClick.AddListener(details.button1Details.action);
			this.button1Text.text = details.button1Details.buttonLabel;
			this.button1.gameObject.SetActive(true);

			if (details.button2Details != null) {
				this.button2.onClick.RemoveAllListeners();
				this.button2.onClick.AddListener(() => this.ClosePanel());
				this.button2.onClick.AddListener(details.button2Details.action);
				this.button2Text.text = details.button2Details.buttonLabel;
				this.button2.gameObject.SetActive(true);
			}

			if (details.button3Details != null) {
				this.button3.onClick.RemoveAllListeners();
				this.button3.onClick.AddListener(() => this.ClosePanel());
				this.button3.onClick.AddListener(details.button3Details.action);
				this.button3Text.text = details.button3Details.buttonLabel;
				this.button3.gameObject.SetActive(true);
			}

			if (details.toggleDetails != null) {
				this.toggle.onValueChanged.RemoveAllListeners ();
				this.toggle.onValueChanged.AddListener(details.toggleDetails.actionValueChanged);
				this.toggleText.text = details.toggleDetails.label;
				this.toggle.gameObject.SetActive(true);
			}
				

			// Stored per dialog, so a null backKeyAction makes the back key only close the panel.
			this.backKeyAction = details.backKeyAction;
			InputController.Instance.AddListener (this);
			SoundManager.Instance.PlayAudio (this.showModalAudio);
		}

		// Função para criar a Tela Modal com 2 opções apenas com "Sim" e "Não"
		public void Choice(string question, UnityAction yesEvent, UnityAction noEvent, UnityAction backAction)
		{
			// Builds a two-button dialog labeled by YES_BUTTON_TEXT and NO_BUTTON_TEXT
			// immediately, without the Update deferral, so it belongs on the main thread; button3
			// and the toggle are hidden.
			if (this.OnBeforeShowEvent != null) {
				this.OnBeforeShowEvent ();
			}
			
			this.modalPanelObject.SetActive(true);

			this.button1.onClick.RemoveAllListeners();
			this.button1.onClick.AddListener(() => this.ClosePanel());
			this.button1.onClick.AddListener(yesEvent);
			this.button1Text.text = LangProvider.GetText(YES_BUTTON_TEXT);

			this.button2.onClick.RemoveAllListeners();
			this.button2.onClick.AddListener(() => this.ClosePanel());
			this.button2.onClick.AddListener(noEvent);
			this.button2Text.text = LangProvider.GetText(NO_BUTTON_TEXT);

			this.question.text = question;

			this.button1.gameObject.SetActive(true);
			this.button2.gameObject.SetActive(true);

			this.button3.gameObject.SetActive(false);
			this.toggle.gameObject.SetActive(false);

			this.backKeyAction = backAction;
			InputController.Instance.AddListener (this);
			SoundManager.Instance.PlayAudio (this.showModalAudio);
		}

		private void ClosePanel()
		{
			this.modalPanelObject.SetActive(false);
			InputController.Instance.RemoveListener (this);
			
			if (this.OnAfterHideEvent != null) {
				this.OnAfterHideEvent ();
			}
		}

		/// <summary>
		/// Closing first lets backKeyAction open another dialog without that dialog being hidden
		/// again.
		/// </summary>
		public void OnBackKeyPress()
		{
			this.ClosePanel();
			if(this.backKeyAction != null)
			{
				this.backKeyAction();
			}
		}
	}
}

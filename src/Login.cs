/*
 * Handles keyboard use of the login screen. Tab walks focus downward through selectables, Enter
 * starts login through the LoginController on the Main Camera object, and enabling the panel
 * focuses the username field. It also toggles a loader animation and a close-button background for
 * other screens.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Galnevio;
using UnityEngine.EventSystems;

public class Login : MonoBehaviour {

    public Image clsBtnHolderBg;
    private Animator animator;

    public GameObject loader;
    public Button loginButton;
    public InputField usernameField;
    private EventSystem system;
    /// <summary>
    /// Remember Me
    /// </summary>
    public Toggle rememberMe;

	// Use this for initialization
	void Start () {
        system = EventSystem.current;
        animator = loader.GetComponent<Animator>();
        // Selecting the login button at start gives Tab a starting point, since Update ignores Tab
        // while nothing is selected.
        system.SetSelectedGameObject(loginButton.gameObject, new BaseEventData(system));
    }

    void OnEnable () {
        
        usernameField.Select();
        usernameField.ActivateInputField();
    }

    public void OnSignUp(){
        UIManager.Instance.signupPanel.SetActive(true);
    }

    public void EnableBtnHolderBg(bool enable){
        clsBtnHolderBg.gameObject.SetActive(enable);
    }    
    public void PlayLoaderAnim(){
        animator.gameObject.SetActive(true);
        animator.CrossFade("loadersmall", 0F);
    }

    public void StopLoaderAnim(){
        animator.gameObject.SetActive(false);
    }

    void Update () {
        if(Input.GetKeyDown(KeyCode.Tab)){
            if(system.currentSelectedGameObject)
            {
                // An input field reached by Tab gets a simulated click, so it takes keyboard focus
                // and not just selection. With nothing below, OnEnable refocuses the username
                // field, so focus wraps to the top.
                Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
                if (next != null)
                {
                    InputField inputfield = next.GetComponent<InputField>();
                    if (inputfield != null) inputfield.OnPointerClick(new PointerEventData(system));

                    system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
                }
                else
                {
                    Debug.Log("next nagivation element not found");
                    OnEnable();
                }
            }
        }

        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter")){

            // Main Camera is looked up by name on every Enter press. Without that object or its
            // LoginController, this line throws.
            LoginController setLogin = GameObject.Find("Main Camera").GetComponent<LoginController>();
					setLogin.OnLoginButtonClick();}
    }

}

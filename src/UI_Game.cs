/*
 * Game HUD that shows a combo counter, a landing value and a start tip, showing and hiding each
 * panel through its CanvasGroup alpha. Init must run first, since it hides the combo panel and
 * caches the Animator.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UI_Game : AUIBase
{
    public Text Pomelo;
    public Text PomeloCount;
    public RectTransform[] ScoreCur;
    public RectTransform Line;
    public Text LeftCount;
    public Text GoldCount;
    public Button Pause;

	public CanvasGroup UI_Combo;
	public CanvasGroup UI_Landing;
	public CanvasGroup UI_Tips;

	private Animator anim;

	internal override int GetIndex()
	{
		return 2;
	}

	public void OnPauseClick()
	{
		UIManager.Instance.ShowPause();
	}

	public void Init(){
		OpenComboPanel(false);

        anim = transform.GetComponent<Animator>();
	}

	/// <summary>
	/// Returns the state it was given.
	/// </summary>
	public bool OpenTips(bool state){
		UI_Tips.alpha = state ? 1f : 0f;
		return state;
	}

	private void OpenLandingPanel(bool state){
        UI_Landing.alpha = state ? 1f : 0f;
		UI_Landing.GetComponent<Animator>().CrossFade("Show",0.0f);
	}

	/// <summary>
	/// The Show animation restarts with no blend on every call, including when the panel is being
	/// hidden.
	/// </summary>
	private void OpenComboPanel(bool state){
        UI_Combo.alpha = state ? 1f : 0f;
		UI_Combo.GetComponent<Animator>().CrossFade("Show",0.0f);
	}

	public void OnSkillSuccessful(){
        UI_Landing.transform.Find("shanguang").GetComponent<UI_Score_Change>().OnValueChange();
    }

	public void OnUpdate(){

	}

	public void CloseTips()
	{
		UI_Tips.GetComponent<CanvasGroup>().alpha = 0f;
	}

	/// <summary>
	/// Writes the value into the child named Value, replays the flash on the child named shanguang,
	/// then reveals the panel.
	/// </summary>
	public void OnComboAdd(int value){
		UI_Combo.transform.Find("Value").GetComponent<Text>().text = value.ToString();
		UI_Combo.transform.Find("shanguang").GetComponent<Animator>().CrossFade("UI_Game_Shanguang 0",0.0f);
		OpenComboPanel(true);	
	}

	/// 落地后的UI效果
	public void OnPlayerGround(int value ){
		UI_Landing.transform.Find("Value").GetComponent<Text>().text = value.ToString();
		UI_Landing.transform.Find("shanguang").GetComponent<Animator>().CrossFade("UI_Game_Shanguang 0",0.0f);
		OpenLandingPanel(true);	

	}
}

/*
 * A reusable confirm dialog. Init finds the two-button choice layout, the one-button explain
 * layout and the text of the active language variant, wires the buttons and hides the panel.
 * StartToShow stores the callback, shows the choice layout for Select or the explain layout for
 * any other type, fills the text from StringTables and opens the panel. Each button hides the
 * panel and then calls the stored handler, if any, with true for the sure buttons or false for the
 * no button.
 */
using UnityEngine;
using DevTools;

public class UI_SecondPanel
{
    public GameObject mRoot;

    protected tk2dUIItem mBlackBtn;
    protected GameObject mChooseBtn;
    protected GameObject mExplainRoot;

    /// <summary>
    /// Stays set after it is called; only the next StartToShow replaces it.
    /// </summary>
    protected SelectHandlerDelegate mSelectHandler;

    //第二种面板确定取消
    protected tk2dUIItem m2SureBtn;
    protected tk2dUIItem m2NoBtnBtn;

    //第一种面板确定按钮
    protected tk2dUIItem mverySureBtn;

    //文本
    protected tk2dTextMesh mExplainSHow;

    protected eSecondPanelType mType;

    public void Init(GameObject _root)
    {
        mRoot = _root;
        mChooseBtn = mRoot.FindScriptInChild<Transform>("ChooseRoot").gameObject;
        mExplainRoot = mRoot.FindScriptInChild<Transform>("ExplainRoot").gameObject;
        mBlackBtn = mRoot.FindScriptInChild<tk2dUIItem>("BlackBtn");

        m2SureBtn = mChooseBtn.FindScriptInChild<tk2dUIItem>("SureBtn");
        m2NoBtnBtn = mChooseBtn.FindScriptInChild<tk2dUIItem>("NoBtn");

        mverySureBtn = mExplainRoot.FindScriptInChild<tk2dUIItem>("verySureBtn");

        //界面多国语言支持
        LanguageSwitch lLanguageSwitch = mRoot.FindScriptInChild<LanguageSwitch>("TextSwitch");
        GameObject lActiveObj = lLanguageSwitch.GetActiveObj();

        mExplainSHow = lActiveObj.FindScriptInChild<tk2dTextMesh>("ExplainSHow");

        m2SureBtn.OnClick += Sure2Button;
        m2NoBtnBtn.OnClick += No2Button;

        mverySureBtn.OnClick += SureButton;

        mRoot.SetActive(false);
    }

    public void StartToShow(eSecondPanelType _type, SelectHandlerDelegate _selectHandler, eStringType _stringType)
    {
        mType = _type;
        mSelectHandler = _selectHandler;
        if (mType == eSecondPanelType.Select)
        {
            mChooseBtn.gameObject.SetActive(true);
            mExplainRoot.gameObject.SetActive(false);
        }
        else
        {
            mChooseBtn.gameObject.SetActive(false);
            mExplainRoot.gameObject.SetActive(true);
        }

        // The text element belongs to the language variant that was active when Init ran.
        mExplainSHow.text = StringTables.GetString(_stringType);

        mRoot.SetActive(true);
    }

    protected void SureButton()
    {
        // The panel is hidden before the callback, so a handler that calls StartToShow again
        // leaves the new dialog open.
        mRoot.SetActive(false);

        if (mSelectHandler != null)
        {
            mSelectHandler(true);
        }
    }

    protected void Sure2Button()
    {
        mRoot.SetActive(false);

        if (mSelectHandler != null)
        {
            mSelectHandler(true);
        }
    }

    /// <summary>
    /// Unlike the sure buttons, this one reports false to the handler.
    /// </summary>
    protected void No2Button()
    {
        mRoot.SetActive(false);

        if (mSelectHandler != null)
        {
            mSelectHandler(false);
        }
    }

}

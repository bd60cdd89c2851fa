/*
 * Picks the LanguageButton child whose language matches the global current language, falling back
 * to the English one when none matches. Start shows only that label and hides the rest.
 * GetActiveObj repeats the same search without changing visibility and returns the chosen object,
 * or null if neither label exists.
 */
using System.Collections.Generic;
using UnityEngine;

//语言组件开关
public class LanguageSwitch : MonoBehaviour
{
    public GameObject GetActiveObj()
    {
        MHGlobalData golbaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        eLanguageStr currentlage = golbaldata.mLanguage;

        List<LanguageButton> btnlist = ToolsEx.FindScriptInChilds<LanguageButton>(gameObject);
        GameObject activelabel = null;
        GameObject englishlabel = null;
        for (int i = 0; i < btnlist.Count; i++)
        {
            LanguageButton lb = btnlist[i];
            if (lb.mLageuage == currentlage)
            {
                activelabel = lb.gameObject;
            }
            if (lb.mLageuage == eLanguageStr.English)
            {
                englishlabel = lb.gameObject;
            }
        }

        // When several children share a language, the last one found wins.
        if(activelabel== null && englishlabel != null)
        {
            activelabel = englishlabel;
        }

        return activelabel;
    }
    void Start()
    {
        MHGlobalData golbaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        eLanguageStr currentlage = golbaldata.mLanguage;

        List<LanguageButton> btnlist = ToolsEx.FindScriptInChilds<LanguageButton>(gameObject);
        GameObject activelabel = null;
        GameObject englishlabel = null;
        for (int i = 0; i < btnlist.Count; i++)
        {
            LanguageButton lb = btnlist[i];
            if (lb.mLageuage == currentlage)
            {
                lb.gameObject.SetActive(true);
                activelabel = lb.gameObject;
            }
            else
            {
                btnlist[i].gameObject.SetActive(false);
            }

            if(lb.mLageuage == eLanguageStr.English)
            {
                englishlabel = lb.gameObject;
            }
           
        }

        // The loop hid the English label unless it matched, so it is shown again here, but only
        // when no label for the current language was found.
        if ( activelabel == null && englishlabel != null)
        {
            englishlabel.SetActive(true);
        }
    }
}

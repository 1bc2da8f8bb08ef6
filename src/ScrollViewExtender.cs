/*
 * On Start, sets the layout group's bottom padding to minBottomValue if the ads manager reports
 * its banner hidden, otherwise to maxBottomValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewExtender : MonoBehaviour {
    public VerticalLayoutGroup vertLayoutGroup;
    public int minBottomValue;
    public int maxBottomValue;

    private void Start() {
        if (SingletonScriptableObject<GoogleAdsManager>.Instance.BannerHidden()) {
            vertLayoutGroup.padding.bottom = minBottomValue;
        } else {
            vertLayoutGroup.padding.bottom = maxBottomValue;
        }
    }
}

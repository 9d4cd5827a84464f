/*
 * Animates a UI panel in each time it becomes active. On disable it makes the panel and all its
 * descendants invisible; on the first Update after it is enabled again, it restores them and
 * slides the panel in from one rect height above over 0.7 seconds. The tween ignores
 * Time.timeScale, so panels still animate while the game is paused or stopped. A shop panel also
 * reloads its toggle state once the children are shown.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PanelAnimation : MonoBehaviour
{
    public bool isShopPanel = false;
    private bool _isInit = false;
    private float _position;

    void Update()
    {
        if (!_isInit)
        {
            Initialize();
        }
    }

    public void OnDisable()
    {
        // Clearing _isInit makes the next Update after re-enabling run Initialize again.
        _isInit = false;
        if (transform.GetComponent<CanvasRenderer>() != null)
        {
            transform.GetComponent<CanvasRenderer>().SetAlpha(0f);
        }
        if (transform.GetComponent<Image>() != null)
        {
            transform.GetComponent<Image>().enabled = false;
        }
        HideChilds(transform);
    }

    /// <summary>
    /// Recurses through all descendants, and Toggles are left untouched here.
    /// </summary>
    private void HideChilds(Transform parent)
    {
        foreach (Transform child in parent)
        {
            if (child.GetComponent<CanvasRenderer>() != null)
            {
                child.GetComponent<CanvasRenderer>().SetAlpha(0);
            }
            if (child.GetComponent<Image>() != null)
            {
                child.GetComponent<Image>().enabled = false;
            }
            if (child.childCount > 0)
            {
                HideChilds(child);
            }
            if (child.GetComponent<Text>() != null)
            {
                child.GetComponent<Text>().enabled = false;
            }
        }
    }


    public void OnEnable()
    {
        // Initialize measures the height again, so this value is replaced before it is used.
        _position = transform.GetComponent<RectTransform>().rect.height;
    }

    private void Initialize()
    {
        if (transform.GetComponent<CanvasRenderer>() != null)
        {
            transform.GetComponent<CanvasRenderer>().SetAlpha(1f);
        }

        if (transform.GetComponent<Text>() != null)
        {
            transform.GetComponent<Text>().enabled = true;
        }

        if (transform.GetComponent<Image>() != null)
        {
            transform.GetComponent<Image>().enabled = true;
        }

        _isInit = true;
        _position = transform.GetComponent<RectTransform>().rect.height;
        // From with SetRelative starts the panel _position units above its current Y and eases it
        // back down, and SetUpdate(true) runs the tween on unscaled time.
        transform.DOMoveY(_position, 0.7f).From().SetEase(Ease.OutExpo).SetRelative().SetUpdate(true);
        DOTween.Play(transform.gameObject);
        ShowChilds(gameObject.transform);
        // Runs after ShowChilds has switched every Toggle on, so LoadToggle decides their final
        // state.
        if (isShopPanel)
        {
            ShopController.Instance.LoadToggle();
        }       
    }

    private void ShowChilds(Transform parent)
    {
        foreach (Transform child in parent)
        {
            if (child.GetComponent<CanvasRenderer>() != null)
            {
                child.GetComponent<CanvasRenderer>().SetAlpha(1);
            }
            if (child.GetComponent<Image>() != null)
            {
                child.GetComponent<Image>().enabled = true;
            }
            if (child.childCount > 0)
            {
                ShowChilds(child);
            }
            if (child.GetComponent<Text>() != null)
            {
                child.GetComponent<Text>().enabled = true;
            }
            if (child.GetComponent<Toggle>() != null)
            {
                // Every Toggle under the panel is switched on each time the panel is shown.
                child.GetComponent<Toggle>().isOn = true;
            }
        }

    }

}

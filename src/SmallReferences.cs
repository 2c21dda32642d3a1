using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Promo button. A click opens UrlApp, and ImageApp is fetched only when LoadImage is called.
/// </summary>
public class SmallReferences : MonoBehaviour
{

    public string UrlApp;
    public string ImageApp;
    // Use this for initialization
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        Application.OpenURL(UrlApp);
    }


    public void LoadImage()
    {
        StartCoroutine(this.LoadBannerPromote(ImageApp, this.GetComponent<Image>()));
    }

    IEnumerator LoadBannerPromote(string url, Image img)
    {
        
        WWW www = new WWW(url);
        yield return www;
        
        img.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0f, 0f));
        if (img.sprite != null)
        {
            // After the sprite is set, the image is tinted white and its first child is shown. The
            // image needs at least one child.
            img.color = Color.white;
            img.transform.GetChild(0)
                  .gameObject.SetActive(true);
        }

    }
}

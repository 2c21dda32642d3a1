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
        
        // A failed download leaves the image and its child as they are.
        if (!string.IsNullOrEmpty(www.error))
            yield break;

        // Each read of www.texture makes a new texture, so it is read once.
        Texture2D texture = www.texture;
        img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0f, 0f));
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

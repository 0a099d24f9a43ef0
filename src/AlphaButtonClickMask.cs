using UnityEngine;
using UnityEngine.UI;

public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
    // Alpha mask works only if image as actual texture data
    protected Image _image;
 
    // Required when Using Image source image of less than 0.1 alpha
    public void Start()
    {
        _image = GetComponent<Image>();
        Texture2D tex = _image.sprite.texture;
        bool failure = false;
 
        if (tex != null)
        {
            try
            {
                tex.GetPixels32();
            }
            catch (UnityException e)
            {
                Debug.LogError(e.Message);
                failure = true;
            }
        }
        else
        {
            failure = true;
        }
 
 
        if (failure)
        {
            Debug.LogError("This script need an Image with a readbale Texture2D to work.");
        }
    }
 
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out local);
 
        Vector2 pivot = _image.rectTransform.pivot;
        Vector2 normalizedLocal = new Vector2(
            pivot.x + (local.x / _image.rectTransform.rect.width),
            pivot.y + (local.y / _image.rectTransform.rect.height));
 
        // tied to UV coordinates of texture
        Vector2 uv = new Vector2(
            _image.sprite.rect.x + normalizedLocal.x * _image.sprite.rect.width,
            _image.sprite.rect.y + normalizedLocal.y * _image.sprite.rect.height);
 
        // Normalized to the dimensions of image used
        uv.x /= _image.sprite.texture.width;
        uv.y /= _image.sprite.texture.height; 

        return _image.sprite.texture.GetPixelBilinear(uv.x, uv.y).a > .1f;
    }
}

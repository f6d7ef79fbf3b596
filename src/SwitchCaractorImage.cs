/*
 * Swaps the attached Image's sprite to a numbered standing picture from Resources. For any index
 * other than 1, it also blinks the image for about one second, and then leaves it fully visible.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SwitchCaractorImage : MonoBehaviour
{
    /// <summary>
    /// 画像を切り替える
    /// </summary>
    /// <param name="imageIndex">画像番号</param>
    public IEnumerator SwitchImage(int imageIndex)
    {
        // Blinking ends one second after the call; for example, if the call starts at 5.0, the
        // loop stops once Time.time reaches 6.0.
        float during = Time.time + 1.0f;
        bool isIndicate = false;
        Image image = GetComponent<Image>();
        if (imageIndex == 1)
        {
            image.sprite = Resources.Load<Sprite>("Images/Standing/standing_" + imageIndex);
        }
        else
        {
            image.sprite = Resources.Load<Sprite>("Images/Standing/standing_" + imageIndex);

            while (Time.time < during)
            {
                if (isIndicate)
                {
                    image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
                else
                {
                    image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                }
                isIndicate = !isIndicate;

                // A flip every 0.1 seconds gives about ten visibility changes in the one-second
                // window.
                yield return new WaitForSeconds(0.1f);
            }
        }
        image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        yield break;
    }
}

/*
 * Starts fades on the shared Fader from its current overlay color: one to white, and one to clear
 * that runs only once per component.
 */
using UnityEngine;

public class AnimationFader : MonoBehaviour
{
    bool isOneShotPlayEnd = false;

    void whiteFadeOut(float time) {
        Fader.instance.Fade( time, Color.clear, Color.white, true );
    }

    void whiteFadeInOneShot(float time) {
        if( !isOneShotPlayEnd ) {
            isOneShotPlayEnd = true;
            Fader.instance.Fade( time, Color.gray, Color.clear, true );
        }
    }
}

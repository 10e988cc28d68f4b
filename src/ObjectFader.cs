/*
 * Fades the alpha of every renderer under an object that has a "_Color" material property toward
 * zero, a little each frame. Once the first renderer drops below a threshold, it destroys the
 * object, deactivates it or just stops. Run sets the fade up and Stop pauses it. SetAlphaAll sets
 * the alpha directly on any object.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class ObjectFader : MonoBehaviour
{
    public enum ActionAfterFadeOut { Destroy, Deactivate, None };

    ActionAfterFadeOut actionAfterFadeOut;
    Renderer[] renderers;
    float fadingSpeed;
    float fadingThreshold;
    [SerializeField] bool isFading;

    const string ATTRIBUTE_COLOR = "_Color";

    private void OnEnable()
    {
        // If another ObjectFader shares the object, this instance logs a warning and destroys
        // itself.
        ObjectFader[] controllers = GetComponents<ObjectFader>();
        renderers = GetRenderers();

        if ( controllers.Length > 1 )
        {
            Debug.LogWarning( "ObjectFader::OnEnable: there can be only one Object Fader attached to object! (" + name + ")" );
            Destroy( this );
        }
    }

    private void Update()
    {
        if ( true == isFading )
        {
            // The alpha of the first renderer is read before this frame's step and is the only
            // value checked against the threshold.
            float startingAlpha = renderers[ 0 ].material.color.a;

            for ( int i = 0; i < renderers.Length; ++i )
            {
                if ( true == renderers[ i ].material.HasProperty( ATTRIBUTE_COLOR ) )
                {
                    Color currentColor = renderers[ i ].material.color;
                    // Each frame the alpha moves fadingSpeed of the way to 0, so the fade depends
                    // on frame rate. With speed 0.1, alpha 1 becomes 0.9, then 0.81, and after 44
                    // frames about 0.0097. That is below the default 0.01, so the action runs on
                    // the next frame.
                    renderers[ i ].material.color = new Color( currentColor.r, currentColor.g, currentColor.b, Mathf.Lerp( currentColor.a, 0, fadingSpeed ) );
                }
            }

            if ( startingAlpha < fadingThreshold )
            {
                switch ( actionAfterFadeOut )
                {
                    case ActionAfterFadeOut.Destroy:
                        Destroy( gameObject );
                        break;
                    case ActionAfterFadeOut.Deactivate:
                        gameObject.SetActive( false );
                        break;
                    case ActionAfterFadeOut.None:
                        isFading = false;
                        break;
                }
            }
        }
    }

    public void Run( float fadingSpeed, float fadingThreshold = 0.01f, ActionAfterFadeOut actionAfterFadeOut = ActionAfterFadeOut.Deactivate )
    {
        // Renderers are gathered again here so that children added since OnEnable are included. If
        // none has "_Color", the fade does not start.
        renderers = GetRenderers();

        if ( null == renderers || 0u == renderers.Length )
            return;

        this.fadingSpeed        = fadingSpeed;
        this.fadingThreshold    = fadingThreshold;
        this.actionAfterFadeOut = actionAfterFadeOut;
        isFading                = true;
    }

    public void Stop()
    {
        isFading = false;
    }

    Renderer[] GetRenderers()
    {
        List<Renderer> renderers = new List<Renderer>( GetComponentsInChildren<Renderer>() );
        if ( null == renderers )
            return null;

        // Keeps only renderers whose material has "_Color", so Update can set their color.
        renderers.RemoveAll( r => !r.material.HasProperty( ATTRIBUTE_COLOR ) );
        return renderers.ToArray();
    }

    public static void SetAlphaAll( GameObject go, float alpha )
    {
        // Includes go itself as well as its children.
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
        if ( null == renderers )
            return;

        for ( int i = 0; i < renderers.Length; ++i )
        {
            if ( true == renderers[ i ].material.HasProperty( ATTRIBUTE_COLOR ) )
            {
                var currentColor = renderers[i].material.color;
                renderers[ i ].material.color = new Color( currentColor.r, currentColor.g, currentColor.b, alpha );
            }
        }
    }
}

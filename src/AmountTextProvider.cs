/*
 * Maps a number to its sprite by returning the first textSprites entry whose amount matches, or
 * null when none does.
 */
using UnityEngine;

public class AmountTextProvider : MonoBehaviour
{
    //Array that contains all number's sprites
    [SerializeField] private TextSprite[] textSprites;


    //Get one number that we need to show
    public Sprite GetSprite(int amount)
    {
        for (var i = 0; i < textSprites.Length; i++)
            if (textSprites[i].amount == amount)
                //Return sprite
                return textSprites[i].sprite;

        //Return null
        return null;
    }
}

/*
 * The magician's cards, shown above him before each trick. ShowAndGetCard draws one card at random,
 * shows its sprite for a moment and returns its index, which names the trick: the sprites are set in
 * the magician's skill order (teleport, bunny, dove, spell).
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class MagicianCards : MonoBehaviour
{
    [SerializeField] private Sprite[] cards;
    [SerializeField] private float showTime = 1f;

    private SpriteRenderer cardRenderer;

    private void Awake()
    {
        cardRenderer = GetComponent<SpriteRenderer>();
        cardRenderer.enabled = false;
    }

    public int ShowAndGetCard()
    {
        int card = Random.Range(0, cards.Length);

        cardRenderer.sprite = cards[card];
        StartCoroutine(ShowCard());

        return card;
    }

    private IEnumerator ShowCard()
    {
        cardRenderer.enabled = true;
        yield return new WaitForSeconds(showTime);
        cardRenderer.enabled = false;
    }
}

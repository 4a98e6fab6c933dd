/*
 * Models one repairable part whose life drains over time, maps life bands to a rating and animator
 * state, and exposes a click box. Start fills life to maxPartLife. The manager calls Decay every
 * frame, and SetSuccess either restores life or removes 40 after a minigame.
 */
using UnityEngine;

public class PartData : MonoBehaviour
{
    public Vector2 box;
    public Vector2 boxOffset;
    public Animator anim;

    [SerializeField] float currentLife;
    [SerializeField] float decayMultiplier = 1;

    public int minigameNumber;

    public int maxPartLife;

    public float decayRate = 0;

    /// <summary>
    /// Rounded to an int, so a decayRate of 10 with multiplier 0.3 drains 3 life per second, while
    /// products below 0.5 give 0.
    /// </summary>
    private int currentDecayRate => Mathf.RoundToInt(decayRate * decayMultiplier);

    public int decayThreshold1 = 0;
    public int decayTRatingVal1 = 0;
    public int decayThreshold2 = 0;
    public int decayTRatingVal2 = 0;


    private Rect boxRect
    {
        get
        {
            // Centres the rect on position plus offset: box (2,1) at (0,0) spans x -1..1 and y
            // -0.5..0.5, the same area the gizmo draws.
            return new Rect((Vector2)transform.position + boxOffset - (box / 2), box);
        }
    }

    private int currentDecayRating
    {
        get
        {
            // Life exactly at a threshold falls through to 0.
            if (currentLife < decayThreshold1 && currentLife > decayThreshold2) return decayTRatingVal1;
            if (currentLife < decayThreshold2) return decayTRatingVal2;
            return 0;
        }
    }

    public void SetSuccess(bool succ)
    {
        if (succ) currentLife = maxPartLife;
        else currentLife -= 40;
    }

    public int GetDifficulty()
    {
        // Checked in order, so if both rating values are equal the result is 3.
        if (currentDecayRating == decayTRatingVal1) return 3;
        if (currentDecayRating == decayTRatingVal2) return 2;
        return 1;
    }

    
    public Rect getBoxRect() => boxRect;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(boxOffset + (Vector2)transform.position, box);
    }

    public void Decay()
    {
        currentLife -= currentDecayRate * Time.deltaTime;

        if (currentDecayRating == decayTRatingVal1) anim.SetInteger("State", 1);
        else if (currentDecayRating == decayTRatingVal2) anim.SetInteger("State", 2);
        else anim.SetInteger("State", 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        currentLife = maxPartLife;
    }

    public int getCurrentDecayRating() {
        return currentDecayRating;
    }

    public void setCurrentLife(float life)
    {
        currentLife = life;
    }
    public void setDecayMultiplier(float mult)
    {
        decayMultiplier = mult;
    }
    public float getCurrentLife()
    {
        return currentLife;
    }



    public int getCurrentDecay() {
        return currentDecayRate;
    }
}

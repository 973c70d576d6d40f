/*
 * Moves a balloon along a path and pops it after five correct gestures, showing a different
 * balloon sprite each time. InitValue sets the direction, picks the first sprite, starts a
 * 20-second linear iTween move that ends in MoveEnd, and subscribes to recognized gestures. A
 * gesture equal to the current sprite's name starts PopAndCreate, which unsubscribes during the
 * pop animation, then either destroys the balloon or swaps in a new sprite and subscribes again.
 * BallIndex records sprite indexes already used, so none repeats.
 */
using UnityEngine;
using System.Collections;

public class PotionControl : MonoBehaviour {

	public int life;
    public Vector3[] paths;

    private int[] BallIndex;
    private int currentindex;
    public GameObject balloon;
    private Animator balloonanim;
    private SpriteRenderer renderer;
    private int length;

    public void InitValue(int dir)
    {
        // Direction 1 reverses the path in place by swapping ends: for four points, 0 swaps with 3
        // and 1 with 2, while an odd middle point stays put.
        if (dir==1)
        {
            for (int i = 0; i < paths.Length/2; i++)
            {
                Vector3 temp = paths[i];
                paths[i] = paths[paths.Length - 1 - i];
                paths[paths.Length - 1 - i] = temp;
            }
        }

        balloonanim = balloon.GetComponent<Animator>();
        length = GameControl.Instance.BalloonSprites.Length;
		life = 5;
        BallIndex = new int[life];
        // Indexes start at 3, so the first three balloon sprites are never used; BallIndex[5 -
        // life] is slot 0 here and gains one slot per pop.
        currentindex = UnityEngine.Random.Range(3, length);
        BallIndex[5 - life] = currentindex;
        renderer = balloon.GetComponent<SpriteRenderer>();
        Debug.Log(currentindex);
        renderer.sprite = GameControl.Instance.BalloonSprites[currentindex];
        Hashtable args = new Hashtable(); 
        args.Add("path", paths);
        // iTween calls MoveEnd on this object after 20 seconds unless the balloon has been
        // destroyed first.
        args.Add("time", 20f);
        args.Add("movetopath", true);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("oncomplete", "MoveEnd");
        args.Add("oncompletetarget", gameObject);
        iTween.MoveTo(gameObject, args);
        // A new delegate built from the same method and target compares equal, so the later -=
        // with a fresh delegate removes this subscription.
        GameControl.Instance.Distinguish.OnGesturedised += new DisTinguish.EventHandler(OnGestureDown);
    }

	void OnGestureDown (string gesturename)
	{
		// The gesture name must equal the sprite asset name exactly.
		if(gesturename==renderer.sprite.name)
        {
            life--;
            StartCoroutine("PopAndCreate");
        }
    }

    IEnumerator PopAndCreate()
    {
        
        // Unsubscribing during the animation keeps another matching gesture from decrementing life
        // twice for one pop.
        GameControl.Instance.Distinguish.OnGesturedised -= new DisTinguish.EventHandler(OnGestureDown);
        balloonanim.Play(Animator.StringToHash("BallPop"));
        // Tints the sprite with the colour paired with its index while the pop plays.
        renderer.color = GameControl.Instance.BalloonColors[currentindex];
        balloonanim.enabled = true;
        AnimatorStateInfo anim;
        do
        {
            yield return null;
            anim = balloonanim.GetCurrentAnimatorStateInfo(0);
        } while (anim.normalizedTime < 0.475f);
        // The Animator is stopped once normalized time reaches 0.475, just under half the clip, so
        // the pop holds on that frame.
        balloonanim.enabled = false;

        if (life == 0)//Guess Down 命中
        {
            Destroy(gameObject);
        }
        else
        {
            balloonanim.Play(Animator.StringToHash("BallPopReCreate"));
             currentindex = UnityEngine.Random.Range(3, length);       
            // Redraws until the index is unused; Repeat checks only the 5 - life slots filled so
            // far. Example: after the first pop life is 4, so slot 0 is checked and the new index
            // goes into slot 1. BalloonSprites needs at least eight entries for all five picks to
            // differ.
            while (Repeat(currentindex))
            {
                currentindex = UnityEngine.Random.Range(3, length);
                
            }
            BallIndex[5 - life] = currentindex;
            renderer.color = GameControl.Instance.BalloonColors[currentindex];
            balloonanim.enabled = true;
            AnimatorStateInfo anim2;
            do
            {
                yield return null;
                anim2 = balloonanim.GetCurrentAnimatorStateInfo(0);
            } while (anim2.normalizedTime < 0.475f);
            balloonanim.enabled = false;
            // The new sprite and white colour are applied only after the recreate animation
            // reaches the same point; gestures are then accepted again.
            renderer.sprite = GameControl.Instance.BalloonSprites[currentindex];
            renderer.color = Color.white;

            GameControl.Instance.Distinguish.OnGesturedised += new DisTinguish.EventHandler(OnGestureDown);
        }
    }

    private bool Repeat(int index)
    {
        for (int i = 0; i < 5 - life; i++)
        {
            if (index == BallIndex[i])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Called by iTween when the path ends; the balloon is removed even if not popped, and its
    /// gesture subscription with it.
    /// </summary>
    void MoveEnd()
    {
        GameControl.Instance.Distinguish.OnGesturedised -= new DisTinguish.EventHandler(OnGestureDown);
        Destroy(gameObject);
    }
}

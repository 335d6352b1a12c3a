/*
 * Keeps the object facing the same way as player and, while not painting, fires an animator
 * trigger and an optional sound event at random intervals between tick and max seconds.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {

	[SerializeField] private Transform player;
	[SerializeField] private float tick;
	[SerializeField] private float max;
	private float nT;
	private Transform thisTrans;
	private Animator animator;
	[SerializeField] private string anim;
	[SerializeField] private string sound;

	void Start ()
	{
		thisTrans = transform;
		animator = GetComponent<Animator>();
	}
	
	
	void Update ()
	{
		thisTrans.forward = player.forward;
		
		// nT starts at 0, so the first trigger fires on the first frame spent outside painting
		// mode.
		if (Time.time > nT && !GameController.painting)
		{
			nT = Time.time + UnityEngine.Random.Range(tick, max);
			animator.SetTrigger(anim);

			// An empty sound name fires the animation with no sound event.
			if (sound != "")
			{
				AkSoundEngine.PostEvent(sound, gameObject);
			}
		}
	}
}

/*
 * Flies a cannonball on a ballistic arc: Init gives it a launch velocity that covers the
 * horizontal distance to the target in flyingTime seconds, Update applies gravity and moves it
 * each frame, and Finish, scheduled by Init, spawns an impact effect and destroys the ball.
 */
using UnityEngine;
using Sisters;

public class CannonballControl : MonoBehaviour
{
	private const float gravity = 30f;
	private const float flyingTime = 2f;
	private Vector3 speed;

	private void Awake()
	{
	}

	/// <summary>
	/// aEndPoint: 目標点
	/// </summary>
	public void Init(Vector3 aEndPoint)
	{
		Invoke("Finish", flyingTime);
		Vector3 forwardPoint = aEndPoint - transform.position;
		forwardPoint.y = 0;
		float g = gravity;
		float dis = forwardPoint.magnitude;
		float t = flyingTime;
		// Horizontal speed is dis/t and vertical speed is g*t/2, so the ball is back at launch
		// height after t; for dis 60 both are 30, giving v ≈ 42.4 at a 45° angle.
		float v = Mathf.Sqrt(dis*dis/t/t + g*g*t*t/4f);
		float angle = Mathf.Atan(g*t*t/dis/2f);
		Vector3 direcZ = new Vector3(0, Mathf.Sin(angle), 0) + forwardPoint.normalized*Mathf.Cos(angle);
		Vector3 dirVec = direcZ*v;
		speed = dirVec;
		transform.LookAt(aEndPoint);
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		speed.y -= gravity*Time.deltaTime;
		transform.position += speed*Time.deltaTime;
	}

	private void Finish()
	{
		var effect = BattleEffectManager.Instance.PopWeaponEffect(WeaponEffectType.we002, null, transform.position, "_c");
		effect.CachedTransform.rotation = transform.rotation;
		BattleEffectManager.Instance.AddUnspawnTimerEvent(effect, 3.0f);
		Destroy(gameObject);
	}

}

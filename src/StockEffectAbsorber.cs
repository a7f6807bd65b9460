/*
 * Pulls the live particles of subEffect toward a world point under a named NGUI object. Each frame
 * it finds the UI object and projects it through the UI camera to the screen. It then unprojects
 * it through the main camera at a depth that reaches height zero along the camera's view, and
 * moves each particle toward that point by a lerp plus a fixed-speed step.
 */
using UnityEngine;

public class StockEffectAbsorber : MonoBehaviour
{
	
	public ParticleSystem subEffect;//吸い込み側
	
	private ParticleSystem.Particle[] particles;
	
	private Vector3 absorberPos = Vector3.zero;
	
	//uiObject追跡
	public string targetName = "02_FoodButton";
	private GameObject uiObject = null;
	private Camera uiCamera = null;
	
	//移動の設定
	public float movePower = 4;//units move in a second
	public float moveFixed = 33;//一定方向に吸い込まれる力の補正 0~値が大きい程直進
	
	//線形補間
	public bool useEasing = false;
	public GoEaseType easeType;
	
	private float elapsedTime = 0;
	
	private void Start() {
		
		// Placeholder target until the UI object is found.
		absorberPos = this.transform.position + Vector3.up*100;
		
		// Buffer sized once to maxParticles, enough for every particle GetParticles can return.
		particles = new ParticleSystem.Particle[subEffect.maxParticles];
	}
	
	private void Update () {
		
		// Retries the lookup every frame until the object exists; the UI camera is found once with
		// it.
		if (uiObject == null)
		{
			uiObject = GameObject.Find(targetName);
			if (uiObject == null) {
				return;
			}
			uiCamera = NGUITools.FindCameraForLayer(uiObject.layer);
		}

		Camera mCamera = Camera.main;

		Vector3 dir = mCamera.transform.forward;//正面ベクトル
		float deno = dir.y;//分母
		if (deno > 0)
		{
			// Keeps |deno| at least 0.01 so a nearly level camera does not divide by zero.
			deno = deno < 0.01f ? 0.01f : deno;//絶対値
		}
		else
		{
			deno = deno > -0.01f ? -0.01f : deno;//絶対値
		}
		// Camera height over the forward vector's y gives the depth at which the view reaches y =
		// 0: height 10 and forward y -0.5 give 20.
		float inclination = (-mCamera.transform.position.y/deno);//傾きの比率
		Vector3 pos = uiCamera.WorldToScreenPoint(uiObject.transform.position);
		pos.z = inclination;
		absorberPos = mCamera.ScreenToWorldPoint(pos);
		
		int particleArrayCount = subEffect.GetParticles(particles);
		
		for (int i = 0; i < particleArrayCount; i++){
			
			if (useEasing)
			{
				// The easing curve, evaluated at elapsedTime, scales the lerp rate in place of
				// movePower.
				particles[i].position = Vector3.Lerp(particles[i].position, absorberPos, Time.deltaTime * GoTweenUtils.easeFunctionForType(easeType).Invoke(elapsedTime, 0, movePower, 1));
			}else {
				particles[i].position = Vector3.Lerp(particles[i].position, absorberPos, Time.deltaTime*movePower);
			}
							
			// Adds a straight pull of moveFixed units per second on top of the lerp.
			particles[i].position += (absorberPos - particles[i].position).normalized * Time.deltaTime * moveFixed;
		}
		
		if (useEasing && particleArrayCount > 0)
		{
			// The easing clock advances only while particles exist.
			elapsedTime += Time.deltaTime;
		}
		
		subEffect.SetParticles(particles, particleArrayCount);
		
	}
	
	//DEBUG
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(absorberPos,5);
	}
}

// Stand-in for the iTween tweening plug-in: ScaleTo, ScaleBy and FadeTo (with amount, time, delay,
// oncomplete and oncompletetarget) change the value over the frames on scaled time, then send
// oncomplete. Not the plug-in; only the members the game calls.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool fade, begun;
	Vector3 fromScale, toScale;
	float[] fromAlpha;
	Renderer[] renderers;
	float toAlpha, time = 1, delay, elapsed;
	string oncomplete;
	GameObject oncompletetarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, false, Hash("scale", scale, "time", time)); }
	public static void ScaleBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, false, Hash("scale", Vector3.Scale(target.transform.localScale, amount), "time", time));
	}
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, true, Hash("amount", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, true, args); }

	static void Launch(GameObject target, bool fade, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.fade = fade;
		if (args.Contains("scale")) t.toScale = (Vector3)args["scale"];
		if (args.Contains("amount")) t.toAlpha = System.Convert.ToSingle(args["amount"]);
		if (args.Contains("time")) t.time = System.Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.delay = System.Convert.ToSingle(args["delay"]);
		t.oncomplete = args["oncomplete"] as string;
		t.oncompletetarget = (args["oncompletetarget"] as GameObject) ?? target;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			fromScale = transform.localScale;
			renderers = GetComponentsInChildren<Renderer>(true);
			fromAlpha = new float[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) fromAlpha[i] = renderers[i].material.color.a;
		}
		// Progress here is linear and no easetype is read. iTween itself eases with easeOutExpo
		// unless told otherwise.
		float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		if (fade)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				Color c = renderers[i].material.color;
				c.a = Mathf.Lerp(fromAlpha[i], toAlpha, p);
				renderers[i].material.color = c;
			}
		}
		else transform.localScale = Vector3.Lerp(fromScale, toScale, p);
		if (p >= 1)
		{
			Destroy(this);
			if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
		}
	}
}

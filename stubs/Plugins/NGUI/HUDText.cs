// Stand-in for the HUDText add-on's HUDText (floating numbers such as damage); see README.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Add puts a child label with the text; each rises 40 units during its first second, stays fully
/// visible for stayDuration seconds, then fades out over one second and is destroyed.
/// </summary>
public class HUDText : MonoBehaviour
{
	const float Rise = 40f;
	const float FadeTime = 1f;

	class Entry
	{
		public UILabel label;
		public float age;
		public float stay;
	}

	readonly List<Entry> mList = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration)
	{
		GameObject go = new GameObject("HUDText entry");
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Entry e = new Entry();
		e.label = go.AddComponent<UILabel>();
		e.label.text = obj != null ? obj.ToString() : "";
		e.label.color = c;
		e.stay = stayDuration;
		mList.Add(e);
	}

	protected void Update()
	{
		float dt = UITweener.DeltaTime(true);
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			Entry e = mList[i];
			e.age += dt;
			if (e.label == null) { mList.RemoveAt(i); continue; }
			e.label.transform.localPosition = new Vector3(0f, Rise * Mathf.Clamp01(e.age), 0f);
			float fade = e.age - e.stay;
			e.label.alpha = fade <= 0f ? 1f : 1f - fade / FadeTime;
			if (fade >= FadeTime)
			{
				Destroy(e.label.gameObject);
				mList.RemoveAt(i);
			}
		}
	}
}

/*
 * Sets a UIRoot's manual width and height from configured overrides, based on the camera's pixel
 * aspect ratio. Awake caches the root and falls back to Camera.main when no camera is assigned.
 * OnEnable then runs the lookup. The two override lists are parallel, so the aspect at index i
 * selects the spec at the same index.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(UIRoot))]
public class UIRootAdjustor : MonoBehaviour {

	public enum AspectRatio{ Default, 
							a_2_x_3,
							a_3_x_4,
							a_3_x_5,
							a_4_x_5,
							a_9_x_16,
							a_9_x_18,
							a_9_x_18_5,
							a_10_x_16,
							a_9_x_19_5 }

	[SerializeField] protected Camera m_camera;
	protected UIRoot m_ui_root;
	/// <summary>
	/// Each ratio is short side over long side, which matches how screen_ratio is computed. Default
	/// is looked up separately as the fallback.
	/// </summary>
	protected Dictionary<AspectRatio, float> m_aspect_ratio_values = new Dictionary<AspectRatio, float>(){
		{AspectRatio.Default, 0},
		{AspectRatio.a_2_x_3, 2f / 3f},
		{AspectRatio.a_3_x_4, (float) 3/(float)4},
		{AspectRatio.a_3_x_5, (float) 3/(float)5},
		{AspectRatio.a_4_x_5, (float) 4/(float)5},
		{AspectRatio.a_9_x_18, (float) 9/(float)18},
        { AspectRatio.a_9_x_18_5, (float)9 / (float)18.5 },
        { AspectRatio.a_9_x_19_5, 0.4618227f },
        {AspectRatio.a_9_x_16, (float) 9/(float)16},
		{AspectRatio.a_10_x_16, (float) 10/(float)16},
	};

	[SerializeField][HideInInspector] protected List<AspectRatio> m_override_aspects = new List<AspectRatio>();
	public List<AspectRatio> OverrideAspects{
		get{
			return m_override_aspects;
		}
		set{
			m_override_aspects = value;
		}
	}
	
	[SerializeField][HideInInspector] protected List<Vector2> m_override_specs = new List<Vector2>();
	public List<Vector2> OverrideSpecs{
		get{
			return m_override_specs;
		}
		set{
			m_override_specs = value;
		}
	}

	protected void Awake(){
		m_ui_root = GetComponent<UIRoot>();
		if(Camera.main != null && m_camera == null)
				m_camera = Camera.main;

		if(m_camera == null)
			Debug.LogWarning("UIRootAdjustor: Awake: need a camera to calculate screen ratio", this);
	}

	protected void update_aspect_ratio(){

		if(m_override_specs.is_null_or_empty() || m_override_aspects.is_null_or_empty())
			return;

		if(m_camera == null)
			return;

		// Dividing the shorter side by the longer gives portrait and landscape the same value. For
		// example, 1080x1920 and 1920x1080 both give 0.5625, which matches a_9_x_16.
		float screen_ratio = 0;
		if(m_camera.pixelHeight > m_camera.pixelWidth){
			screen_ratio = (float) m_camera.pixelWidth/(float)m_camera.pixelHeight;
		}
		else{
			screen_ratio = (float) m_camera.pixelHeight/(float)m_camera.pixelWidth;
		}

		Vector2? spec = null;
		for(int i=0; i<m_override_aspects.Count; i++)
		{
			// The first matching entry in list order wins.
			if(Mathf.Approximately(screen_ratio, m_aspect_ratio_values[m_override_aspects[i]])){
				spec = m_override_specs[i];
				break;
			}
		}
		
		// If no ratio matches, the spec paired with a Default entry is used. Without a Default
		// entry, the root is left unchanged.
		if(!spec.HasValue){
			var default_index = m_override_aspects.IndexOf(AspectRatio.Default);
			if(default_index != -1)
			{
				spec = m_override_specs[default_index];
			}
		}

		if(spec.HasValue){
			// The spec's x becomes manualWidth and y becomes manualHeight, each truncated by the
			// int cast.
			m_ui_root.manualWidth = (int) spec.Value.x;
			m_ui_root.manualHeight = (int) spec.Value.y;
		}

	}
	
	protected void OnEnable() {
		update_aspect_ratio();
	}

}

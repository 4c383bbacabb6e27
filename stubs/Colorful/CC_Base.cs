// Stands in for the base class of the Colorful image-effect package, which is not to be had here.
using UnityEngine;

public class CC_Base : MonoBehaviour
{
	public Shader shader;
	Material _material;

	public Material material
	{
		get
		{
			if (_material == null)
				_material = new Material(shader);
			return _material;
		}
	}

	public static bool IsLinear()
	{
		return QualitySettings.activeColorSpace == ColorSpace.Linear;
	}
}

/*
 * Ping-pongs a material colour between srcColor and dstColor each frame while isFade is set.
 */
using UnityEngine;


public class MaterialColorAction : MaterialAction
{


	protected void Start()
    {

    }

    private void Update()
    {
        FadeAction();
    }

	public bool isFade;

	public Color srcColor;

	public Color dstColor;


	public float speed = 1;
	private float _t;

	private int dir = 1;
	
	void FadeAction()
	{
		if(isFade)
		{
			// With speed 1, the colour reaches dstColor in one second and returns in the next.
			_t += Time.deltaTime * dir * speed;
			if (_t > 1)
			{
				dir = -1;
				_t = 1;
			}
			else if (_t < 0)
			{
				dir = 1;
				_t= 0;
			} 
			
			// Writes the colour property named by nameStr.
			material.SetColor(nameStr, Color.Lerp(srcColor, dstColor, _t));
		}
	}
}

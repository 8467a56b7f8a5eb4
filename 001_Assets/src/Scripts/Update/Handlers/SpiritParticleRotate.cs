/*
 * Moves target around a circle of the given radius about its local origin and keeps its z. Angle 0
 * puts it at (0, radius) and angle 90 at (-radius, 0); the angle grows by speed degrees per
 * second.
 */
using UnityEngine;

public class SpiritParticleRotate : MonoBehaviour {
	public GameObject target;
	public float radius;       //运行轨迹半径
	public float angle;        //粒子起始位置
	public float speed = 60.0f;     //旋转速度
			
	void Update ()
	{
            float  x = radius*Mathf.Sin(angle*2*3.14f/360*-1);
            float  y = radius*Mathf.Cos(angle*2*3.14f/360*-1);
            target.transform.localPosition = new Vector3(x, y,target.transform.localPosition.z);
            angle = angle + Time.deltaTime * speed;
	}
}

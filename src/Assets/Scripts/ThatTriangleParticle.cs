/*
 * Shows a short triangle burst on this object's MeshFilter. On the first call, ExplodeAt creates
 * 100 inactive objects that serve only as transforms, plus one shared downward-triangle mesh. Each
 * call sets a 2-second life and picks one of four motion patterns, each with 25% odds. Update
 * moves, damps, shrinks and spins the transforms, then rebakes them into one mesh each frame. When
 * the time runs out it deactivates the object.
 */
using UnityEngine;

public class ThatTriangleParticle : MonoBehaviour {

	private static int size=100;
	private float aliveRate=0.0f;
	private bool inited=false;
	/// <summary>
	/// These objects stay inactive. Only their transforms are read when the mesh is baked.
	/// </summary>
	private GameObject[] boid=new GameObject[size];
	private Vector3[] velocity=new Vector3[size];
	private float[] rotateRate=new float[size];
	private CombineInstance[] combined=new CombineInstance[size];

	// Update is called once per frame
	void Update () {
		if(aliveRate>0.0f)
		{
			aliveRate-=Time.deltaTime;
			// The object is switched off here, yet this frame's motion and rebake still finish.
			// The clamp to 0 lets the next ExplodeAt restart the timer cleanly.
			if(aliveRate<=0.0f)
				this.gameObject.SetActive(false);
			
			aliveRate=Mathf.Max(0.0f,aliveRate);

			for(int i=0;i<size;i++)
			{
				// move
				boid[i].transform.position+=velocity[i]*Time.deltaTime*3;
				// Speed decays by 1% per frame, so the damping depends on the frame rate.
				velocity[i]*=0.99f;
				// Over the last 0.9 seconds, each piece shrinks by 6% per frame.
				if(aliveRate<0.9f)
					boid[i].transform.localScale=boid[i].transform.localScale*0.94f;
				boid[i].transform.Rotate(Vector3.forward,rotateRate[i]*Time.deltaTime);
			}
			UpdateMesh();
		}
	}

	public void ExplodeAt(Vector3 explodePosition)
	{
		float Sqrt3Over4=Mathf.Sqrt (3.0f)*0.25f;

		if(!inited)
		{
			// create the base triangle
			Mesh theObject=new Mesh();
			Vector3[] theVertices=new Vector3[]
			{
				new Vector3(-0.5f,Sqrt3Over4,0.0f),
				new Vector3(0,-Sqrt3Over4,0.0f),
				new Vector3(0.5f,Sqrt3Over4,0.0f)
			};
			int[] theTriangles=new int[3];
			for(int i=0;i<3;i++)
				theTriangles[i]=2-i;
			theObject.vertices=theVertices;
			theObject.SetTriangles(theTriangles,0);

			for(int i=0;i<size;i++)
			{
				boid[i]=new GameObject("ThatBoid");
				boid[i].SetActive(false);
				// All pieces share this one mesh. Only their transforms change between bakes.
				combined[i].mesh=theObject;
			}
			inited=true;
		}

		aliveRate=2.0f;
		float rand=Random.Range(0,1.0f);
		if(rand<0.25f)
		{
		for(int i=0;i<size;i++)
		{
			// little shower
			float scale=Random.Range(0.2f,0.5f);
			boid[i].transform.position=explodePosition;
			boid[i].transform.rotation=Quaternion.Euler(0,0,Random.Range(0,360));
			boid[i].transform.localScale=Vector3.one*scale;
			// linger
			if(i<size*0.7f)
			{
				float theta=Random.Range(0-0.3f,0.0f+0.3f);
				float r=Random.Range(0.0f,5.0f);
				velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
			}
			// explode
			else
			{
				float theta=Random.Range(3.1415f,0.3f)+1.57075f;
				float r=Random.Range(3.0f,3.1f);
				velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
			}
			
			rotateRate[i]=Random.Range(-400.0f,400.0f);
		}
		}
		else if (rand<0.5f)
		{
			for(int i=0;i<size;i++)
			{
				// big shower
				float scale=Random.Range(0.2f,0.5f);
				boid[i].transform.position=explodePosition;
				boid[i].transform.rotation=Quaternion.Euler(0,0,Random.Range(0,360));
				boid[i].transform.localScale=Vector3.one*scale;

				float theta=Random.Range(0.0f,31.415f);
				float r=Random.Range(0.0f,2.0f);
				velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
				rotateRate[i]=Random.Range(-400.0f,400.0f);
			}
		}
		else if (rand<0.75f)
		{
			for(int i=0;i<size;i++)
			{
				// green horn
				float scale=Random.Range(0.2f,0.5f);
				boid[i].transform.position=explodePosition;
				boid[i].transform.rotation=Quaternion.Euler(0,0,Random.Range(0,360));
				boid[i].transform.localScale=Vector3.one*scale;

				float theta=Random.Range(0.0f,31.415f);
				float r=Random.Range(0.0f,5.0f);
				velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
				rotateRate[i]=Random.Range(-400.0f,400.0f);
			}
		}
		else
		{
			for(int i=0;i<size;i++)
			{
				// revolve
				float scale=Random.Range(0.2f,0.5f);
				boid[i].transform.position=explodePosition;
				boid[i].transform.rotation=Quaternion.Euler(0,0,Random.Range(0,360));
				boid[i].transform.localScale=Vector3.one*scale;

				// Four groups of 25: three rightward streams at speeds near 3, 4.5 and 6, and a
				// last quarter that drifts slowly in any direction.
				if(i<size*0.25f)
				{
					float theta=Random.Range(0-0.3f,0.0f+0.3f);
					float r=Random.Range(3.0f,3.1f);
					velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
				}
				else if(i<size*0.5f)
				{
					float theta=Random.Range(0-0.3f,0.0f+0.3f);
					float r=Random.Range(4.5f,4.6f);
					velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
				}
				else if(i<size*0.75f)
				{
					float theta=Random.Range(0-0.3f,0.0f+0.3f);
					float r=Random.Range(6.0f,6.1f);
					velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
				}
				else
				{
					float theta=Random.Range(0.0f,31.415f);
					float r=Random.Range(0.0f,1.0f);
					velocity[i]=new Vector3(Mathf.Cos (theta),Mathf.Sin (theta),0)*r;
				}
				
				rotateRate[i]=Random.Range(-400.0f,400.0f);
			}
		}

		// Baking before activation makes the first visible frame show the pieces at the burst
		// point.
		UpdateMesh();
		this.gameObject.SetActive(true);
	}

	void UpdateMesh()
	{
		for(int i=0;i<size;i++)
		{
			combined[i].transform=boid[i].transform.localToWorldMatrix;
		}

		MeshFilter filter=GetComponent<MeshFilter>();
		if (filter.mesh == null)
			filter.mesh = new Mesh();

		filter.mesh.CombineMeshes(combined);
	}
}

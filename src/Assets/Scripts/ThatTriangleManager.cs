/*
 * Generates the scrolling band of triangles behind the line. MyStart builds an upward and a
 * downward template triangle parked off-screen and must run before Update, which reads
 * thatCameraInfo. Each Update adds columns of nine alternating triangles until currentPlacement
 * passes the camera's right edge. It takes them from per-shape pools or clones the templates,
 * marks rows outside the wandering botWall/topWall bounds as walls, and frees triangles left of
 * the camera back to the pools. Colliders are added only near the position given to
 * SetCurrentLinePosition. UpdateCombinedMesh bakes all active triangles into one mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThatTriangleManager : MonoBehaviour
{
	// because of repeated patterns, we need a few states
	private GameObject triangleTop;
	private GameObject triangleBot;

	private Mesh topMesh;
	private Mesh botMesh;

	public Material combinedMaterial;

	/// <summary>
	/// Each triangle is 1 wide and √3/2 tall, so rows are stacked √3/2 apart.
	/// </summary>
	private float Sqrt3Over2;
	private float Sqrt3Over4;

	public GameObject mainCameraGO;
	private ThatCameraInfo thatCameraInfo;
	private ThatLineManager thatLineManager;

	public Color topColor,botColor,wallColor,collideColor;
	public Color topColorTarget,botColorTarget,wallColorTarget,collideColorTarget;

	public Texture2D circleTexture;

	private GameObject zeroGameObject;

	/// <summary>
	/// Freed triangles wait here until reused. The pool is picked by the object's name, "Top" or
	/// "Bot", which GrabFreeTriangle sets.
	/// </summary>
	private List<TriangleAnimation> triangleTopPool = new List<TriangleAnimation>();
	private List<TriangleAnimation> triangleBotPool = new List<TriangleAnimation>();
	private List<TriangleAnimation> activeTriangles = new List<TriangleAnimation>();

	/// <summary>
	/// Alternates the shape of each column's first row, so neighbouring columns interlock.
	/// </summary>
	private bool flip;

	private int unitPause=0;
	/// <summary>
	/// Wall bounds and caps are in row units, relative to the centre row at index 0, with rows
	/// running -4..4.
	/// </summary>
	private int topCap=0,topWall=0,botCap=0,botWall=0;
	private bool isGoingDown=false;

	public int pauseMin=0,pauseMax=1; // minimum pause of 0-1 units to change top/bot cap
	private bool firstLoop=true;
	/// <summary>
	/// Off-screen parking spot for the templates and for freed triangles.
	/// </summary>
	private Vector3 storedPosition=new Vector3(-1000,-1000,-1000);
	
	private int ExtendRows=4;

	private Vector3 currentLinePosition=Vector3.zero; // the current position of the line object

	/// <summary>
	/// The array grows to the largest active count and never shrinks. Surplus slots are collapsed
	/// with a zero-scale transform.
	/// </summary>
	private CombineInstance[] combined = new CombineInstance[1];

	private Vector3 currentPlacement=Vector3.zero;

	/// <summary>
	/// Clamps how far either wall can travel outward.
	/// </summary>
	private int farEdge=6;

	public int spikeTip=3,spikeBase=3;

	public void MyStart()
	{
		thatCameraInfo=mainCameraGO.GetComponent<ThatCameraInfo>().MyStart();
		thatLineManager=GetComponent<ThatLineManager>();
		thatCameraInfo.MyUpdate();
		currentPlacement.x=thatCameraInfo.GetLeftX();

		Sqrt3Over2=Mathf.Sqrt (3.0f)*0.5f;
		Sqrt3Over4=Mathf.Sqrt (3.0f)*0.25f;

		// create the two blocks
		Vector2[] TTriTop = new Vector2[3];
		TTriTop[0]=new Vector2(-0.5f,0.0f);
		TTriTop[1]=new Vector2(0.5f,2.0f); // over 2 since the object is twice as big
		TTriTop[2]=new Vector2(1.5f,0.0f);
		Vector2[] TTriBot = new Vector2[3];
		TTriBot[0]=new Vector2(-0.5f,0.0f);
		TTriBot[1]=new Vector2(0.5f,-2.0f); // over 2 since the object is twice as big
		TTriBot[2]=new Vector2(1.5f,0.0f);

		triangleTop=new GameObject("TopThatTriangle");
		triangleTop.AddComponent<TriangleAnimation>().SetColor(topColor);
		triangleTop.AddComponent<MeshFilter>();
		triangleTop.GetComponent<MeshFilter>().mesh=new Mesh();
		// Vertices span ±0.5 in x and ±√3/4 in y, so the triangle is centred on its position.
		Mesh theObject=triangleTop.GetComponent<MeshFilter>().mesh;
		Vector3[] theVertices=new Vector3[]
		{
			new Vector3(-0.5f,-Sqrt3Over4,0.0f),
			new Vector3(0,Sqrt3Over4,0.0f),
			new Vector3(0.5f,-Sqrt3Over4,0.0f)
		};
		int[] theTriangles=new int[3];
		for(int i=0;i<3;i++)
			theTriangles[i]=i;
		theObject.vertices=theVertices;
		theObject.SetTriangles(theTriangles,0);
		topMesh=theObject;
		triangleTop.name="Top";
		triangleTop.transform.position=storedPosition;
		triangleTop.SetActive(true);
		
		triangleBot=new GameObject("BotThatTriangle");
		triangleBot.AddComponent<TriangleAnimation>().SetColor(botColor);
		triangleBot.AddComponent<MeshFilter>();
		triangleBot.GetComponent<MeshFilter>().mesh=new Mesh();
		Mesh theObject2=triangleBot.GetComponent<MeshFilter>().mesh;
		Vector3[] theVertices2=new Vector3[]
		{
			new Vector3(-0.5f,Sqrt3Over4,0.0f),
			new Vector3(0,-Sqrt3Over4,0.0f),
			new Vector3(0.5f,Sqrt3Over4,0.0f)
		};
		int[] theTriangles2=new int[3];
		// Reversing the index order gives the downward triangle the same facing as the upward one.
		for(int i=0;i<3;i++)
			theTriangles2[i]=2-i;
		theObject2.vertices=theVertices2;
		theObject2.SetTriangles(theTriangles2,0);
		botMesh=theObject2;
		triangleBot.name="Bot";
		triangleBot.transform.position=storedPosition;
		triangleBot.SetActive(true);
	}

	public void UpdateCombinedMesh(ref GameObject thatCombinedMesh)
	{
		// used the boid particle effect to do this
		if(zeroGameObject==null)
		{
			zeroGameObject=new GameObject("ZeroOutGameObject");
			zeroGameObject.transform.localScale=Vector3.zero;
		}

		int count=activeTriangles.Count;

		// With no active triangles the previous combined mesh is left as it was.
		if(count==0)
			return;
		
		if(count>combined.Length)
		{
			combined=new CombineInstance[count];
		}

		int activeCount=0;
		for(;activeCount<count;activeCount++)
		{
			combined[activeCount].mesh=activeTriangles[activeCount].gameObject.GetComponent<MeshFilter>().sharedMesh;
			combined[activeCount].transform=activeTriangles[activeCount].gameObject.transform.localToWorldMatrix;
		}
		
		// Slots left over from a larger earlier count get the zero-scale matrix, so their old
		// meshes collapse to nothing.
		for(;activeCount<combined.Length;activeCount++)
			combined[activeCount].transform=zeroGameObject.transform.localToWorldMatrix;

		MeshFilter filter=thatCombinedMesh.GetComponent<MeshFilter>();
		if (filter.mesh == null)
			filter.mesh = new Mesh();
		
		filter.mesh.CombineMeshes(combined);
		thatCombinedMesh.GetComponent<Renderer>().material=combinedMaterial;
	}

	public void SetCurrentLinePosition(Vector3 _currentLinePosition)
	{
		currentLinePosition=_currentLinePosition;
	}

	public void FreeTriangle(TriangleAnimation _triangle)
	{
		GameObject go=_triangle.gameObject;
		go.transform.position=storedPosition;
		activeTriangles.Remove(_triangle);

		// The collider is removed so it gets re-added only when the triangle is next near the
		// line.
		MeshCollider col=go.GetComponent<MeshCollider>();
		if(col!=null)
			Destroy(col);
		if(go.name.Contains("Top"))
		{
			triangleTopPool.Add(_triangle);
		}
		else if (go.name.Contains("Bot"))
		{
			triangleBotPool.Add(_triangle);
		}
	}

	private GameObject GrabFreeTriangle(bool isTop)
	{
		GameObject go=null;
		// A reused or cloned triangle gets its base color back and its wall marks cleared before
		// it joins the active list.
		if(isTop)
		{
			if(triangleTopPool.Count>0)
			{
				triangleTopPool[0].SetColor(topColor);

				go=(triangleTopPool[0].gameObject);
				triangleTopPool.RemoveAt(0);
				go.name="Top";
			}
			else
			{
				go=(GameObject)Instantiate(triangleTop);
				go.name="Top";
				go.GetComponent<TriangleAnimation>().SetColor(topColor);
			}
		}
		else
		{
			if(triangleBotPool.Count>0)
			{
				triangleBotPool[0].SetColor(botColor);
				go=(triangleBotPool[0].gameObject);
				triangleBotPool.RemoveAt(0);
				go.name="Bot";
			}
			else
			{
				go=(GameObject)Instantiate(triangleBot);
				go.name="Bot";
				go.GetComponent<TriangleAnimation>().SetColor(botColor);
			}
		}

		TriangleAnimation anim=go.GetComponent<TriangleAnimation>();
		anim.MarkWall(false,false);
		activeTriangles.Add(anim);
		return go;
	}

	public void ResetInfo()
	{
		unitPause=0;
		// The walls start at ±5, beyond the ±4 rows, so nothing is a wall until they move inward.
		topWall=5;
		botWall=-5;
		topCap=-3;
		botCap=3;
		isGoingDown=false;

		for(int i=0;i<activeTriangles.Count;i++)
			activeTriangles[i].MarkWall(false,false);
	}

	void UpdateTopAndBot()
	{
		// this function updates top and bot caps to create that wall
		// that you normally see when in the tutorial

		if(firstLoop) return;
		if(ThatDataManager.IsTutorial) return;
		// While going down, botWall steps down every column, and topWall does so only once the
		// pause has run out. When topWall reaches topCap, a new botCap and pause are drawn and the
		// direction flips. The upward branch mirrors this.
		if(isGoingDown)
		{
			if(unitPause<=0)
				topWall--;
			botWall--;
			
			unitPause--;
			if(topWall<=topCap)
			{
				// cap this baby off
				botCap=Random.Range(spikeBase,spikeTip);
				isGoingDown=false;
				
				// The int Random.Range excludes its maximum, so the defaults of 0 and 1 always
				// give a pause of 0.
				unitPause=Random.Range(pauseMin,pauseMax);
			}
			if (botWall<-farEdge)
				botWall=-farEdge;
		}
		else
		{
			topWall++;
			if(unitPause<=0)
				botWall++;
			unitPause--;
			if(botWall>=botCap)
			{
				// cap this mug off
				topCap=Random.Range(-spikeTip,-spikeBase);
				isGoingDown=true;
				
				unitPause=Random.Range(pauseMin,pauseMax);
			}
			if (topWall>farEdge)
				topWall=farEdge;
		}
	}

	public void RandomizeColor(TriangleAnimation go, Color c)
	{
		// mod is an integer from -8 to 7. Above y = -1/1.1 the scaled height is added, so higher
		// triangles come out lighter. Example: y = 2 and mod = 0 give 2.2, so each channel rises
		// by 0.044.
		float mod=Random.Range(-8,8);
		float absY=go.gameObject.transform.position.y*1.1f;
		if(absY>-1)
			mod+=absY;

		float pow=0.02f;
		c.r+=pow*mod;
		c.g+=pow*mod;
		c.b+=pow*mod;
		go.SetColor(c);
	}

	public void RandomizeColor(TriangleAnimation go)
	{
		RandomizeColor(go,go.GetColor());
	}

	void Update()
	{
		UpdateCollideableTriangle();

		//Generate some more triangles, up to
		//	left > current line position x
		//	right < Screen.Width
		Vector3 sqrt3over2=new Vector3(0,Sqrt3Over2,0);
		float right=thatCameraInfo.TrueRight;
		float left=thatCameraInfo.TrueLeft;
		Vector3 customRot=new Vector3(1,1,0);

		// Each pass fills one column. UpdateTopAndBot runs first, so every column sees the walls
		// one step further along.
		while(currentPlacement.x < right)
		{
			bool tmpFlip=flip;

			// potentially updates top/bot pattern, otherwise does nothing
			UpdateTopAndBot();
			// create a mad spin 
			Quaternion q1=Quaternion.Euler(new Vector3(80,50,80));
			Quaternion q2=Quaternion.Euler(new Vector3(-80,50,80));
			// 4 behind and 4 ahead for current line, so 9 total
			for (int i = -ExtendRows; i <= ExtendRows; i++)
			{
				Vector3 iVector=sqrt3over2*i;
				Vector3 newPlacement=currentPlacement+iVector;

				GameObject go=GrabFreeTriangle(tmpFlip);
				TriangleAnimation anim=go.GetComponent<TriangleAnimation>();
				// on the first pass, place the triangle directly without animating it in
				if (firstLoop)
				{
					go.transform.position=newPlacement;
				}
				else
				{
					customRot=new Vector3(1.5f,i*1.2f,0.5f);
					customRot.Normalize();
					customRot*=4.2f;
					Vector3 leftVector=customRot;
					leftVector.x=-leftVector.x;
			
					anim.InitInfo(thatCameraInfo,newPlacement,newPlacement+customRot,q1,
					              newPlacement+leftVector,q2);
				}

				bool markWall=false;
				if(!ThatDataManager.IsTutorial)
				{
					// Rows below botWall, and the botWall row itself when tmpFlip is set, are
					// marked with MarkWall(false,true). Rows above topWall, and the topWall row
					// when tmpFlip is clear, are marked with MarkWall(true,true).
					if(i<botWall || i==botWall && tmpFlip)
					{
						anim.MarkWall(false,true);
						RandomizeColor(anim);
						markWall=true;
					}
					if(i>topWall || i==topWall && !tmpFlip)
					{
						anim.MarkWall(true,true);
						RandomizeColor(anim);
						markWall=true;
					}
				}

				if(!markWall)
				{
					if(tmpFlip)
						RandomizeColor(anim,botColor);
					else
						RandomizeColor(anim,topColor);
				}
				
				tmpFlip=!tmpFlip;
			}
			
			flip=!flip;
			// Half a side per column, because upward and downward triangles alternate along x.
			currentPlacement+=new Vector3(0.5f,0,0);
		}

		for(int i=0;i<activeTriangles.Count;i++)
		{
			//Free any triangle behind the old position
			if(activeTriangles[i].transform.position.x<(left))
			{
				FreeTriangle(activeTriangles[i]);
				// FreeTriangle removes the item from the list, so the index steps back to avoid
				// skipping the element that shifted into place.
				i--;
			}
		}

		// Until this point UpdateTopAndBot does nothing, so the walls stay put while the first
		// screen is filled.
		firstLoop=false;
	}

	public void UpdateCollideableTriangle()
	{
		// this function "turns on" the mesh collider with the triangle 
		// only updates triangles in a certain radius around the current line object
		for(int i=0;i<activeTriangles.Count;i++)
		{
			Vector3 pos=activeTriangles[i].transform.position;
			// The test box runs from 1 unit left to 2 units right of the triangle and ±1 unit in
			// y. A collider is added once and stays until FreeTriangle removes it.
			if(currentLinePosition.x<pos.x+2 && currentLinePosition.x>pos.x-1 && 
			   currentLinePosition.y<pos.y+1 && currentLinePosition.y>pos.y-1)
			{
				MeshCollider col=activeTriangles[i].GetComponent<MeshCollider>();
				if(col==null)
				{
					// add the collider if there's not one
					col=activeTriangles[i].gameObject.AddComponent<MeshCollider>();
					if(activeTriangles[i].name.Contains("Top"))
						col.sharedMesh=topMesh;
					else
						col.sharedMesh=botMesh;
				}
			}
		}
	}
}

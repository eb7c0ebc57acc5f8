/*
 * Draws a fading ribbon behind a moving 2D object. Each physics step, the script expires points
 * older than lifetime. It adds a point whenever the object's centroid has moved more than
 * pointDistance, then rebuilds a world-space mesh on a separate Trail object. The mesh has two
 * vertices per point, and colour and width are interpolated from head to tail. LocalParent, when
 * set, makes the direction of each point come from positions relative to that transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailArc:BaseScript
{
	public Material material;
	public Transform LocalParent;
	
	public List<float> widths=new List<float>();
	public Color[] colors;
	
	public bool Emit=true;
	public float minVel=10;
	public float pointDistance=0.5f;
	private float pointSqrDistance;
	public float lifetime=1;
	private float lifeTimeRatio=1;
	public int segmentsPerPoint=4;
	private float tRatio;
	private List<PointInfo> m_points=new List<PointInfo>();
	private GameObject trail;
	private Mesh mesh;
	private Material trailMaterial;
	private int displayCnt;
	public Mesh Mesh {
		get { return mesh; }
	}
	private Vector2 m_dir;
	public Vector2 CurrentDir {
		get { return m_dir; }
		set { m_dir = value; }
	}
	
	public GameObject Trail
	{
		get { return trail; }
	}
	
	public string sortingLayerName="Default";
	public int sortingOrder;
	
	/// <summary>
	/// The trail lives in its own object with an identity transform, so its vertices can be written
	/// directly in world space. The material is copied so each trail owns its instance, and that
	/// copy is destroyed with the trail.
	/// </summary>
	protected override void Init ()
	{
		base.Init ();
		tRatio=1f/segmentsPerPoint;
		pointSqrDistance=pointDistance*pointDistance;
		trail=new GameObject("Trail_"+name);
		trail.transform.position=Vector3.zero;
		trail.transform.rotation=Quaternion.identity;
		trail.transform.localScale=Vector3.one;
		MeshFilter filter=(MeshFilter)trail.AddComponent(typeof(MeshFilter));
		mesh=filter.mesh;
		trail.AddComponent(typeof(MeshRenderer));
		trailMaterial=new Material(material);
		trail.renderer.material=trailMaterial;
		trail.renderer.sortingLayerName=sortingLayerName;
		trail.renderer.sortingOrder=sortingOrder;
	}

	protected override void Destroy ()
	{
		base.Destroy ();
		Destroy(trail);
		Destroy(trailMaterial);
	}

	/// <summary>
	/// Holds the world position, the position relative to LocalParent, the creation time, and the
	/// unit direction along which the two ribbon edges are offset.
	/// </summary>
	public class PointInfo
	{
		public Vector3 m_Pos;
		public Vector3 m_LocalPos;
		public Vector3 m_Up;
		public float m_CreationTime;
		
		public PointInfo(Vector3 pos,Vector3 localPos, Vector3 up,float creationTime)
		{
			m_Pos=pos;
			//法线方向
			m_Up=up;
			m_CreationTime=creationTime;
			m_LocalPos = localPos;
		}
	}

	//获得部件的中心点
	private Vector2 GetCentroid()
	{
		//多边形碰撞体
		PolygonCollider2D polygonC2D=collider2D as PolygonCollider2D;
		if(polygonC2D)
		{
			Vector2[] paths=polygonC2D.GetPath(0);
			//用顶点算部件的中心点
			Vector2 centroid=Vector2.zero;
			foreach(Vector2 p in paths)
			{
				centroid+=(Vector2)polygonC2D.transform.TransformPoint(p);
			}
			centroid/=paths.Length;
			return centroid;
		}
		return transform.position;
	}

	//竖直方向长度
	private float GetSize(Vector2 dir)
	{
		if(collider2D is BoxCollider2D)
		{
			BoxCollider2D box=collider2D as BoxCollider2D;
			return box.size.x*transform.lossyScale.x;
		}
		if(collider2D is CircleCollider2D)
		{
			CircleCollider2D circle=collider2D as CircleCollider2D;
			return circle.radius*2*transform.lossyScale.x;
		}
		PolygonCollider2D polygonC2D=collider2D as PolygonCollider2D;
		if(polygonC2D)
		{
			Vector2[] paths=polygonC2D.GetPath(0);
			#region 暴力求包围盒长宽
			Vector2 leftDown=Vector2.one*float.MaxValue;
			Vector2 rightTop=Vector2.one*float.MinValue;
			for(int i=0;i<paths.Length;i++)
			{
				Vector2 p=paths[i];
				
				Vector2 pos=polygonC2D.transform.TransformPoint(p);
				if(pos.x<leftDown.x)leftDown.x=pos.x;
				if(pos.y<leftDown.y)leftDown.y=pos.y;
				if(pos.x>rightTop.x)rightTop.x=pos.x;
				if(pos.y>rightTop.y)rightTop.y=pos.y;
			}
			#endregion
			//对角线长度
			float distance=Mathf.Sqrt(Mathf.Pow(rightTop.x-leftDown.x,2)+Mathf.Pow(rightTop.y-leftDown.y,2));
			
			//求四边形两端边缘
			RaycastHit2D[] hits=Physics2D.RaycastAll(GetCentroid()-dir*(distance/2),dir,distance);
			Vector2 start=Vector2.zero;
			//取其中触碰的点
			foreach(RaycastHit2D hit in hits)
			{
				if(hit.collider!=collider2D)continue;
				start=hit.point;
				break;
			}
			//射线法，投射两次，两头有交点即整个形状都在两交点内
			hits=Physics2D.RaycastAll(GetCentroid()+dir*(distance/2),dir*-1,10);
			Vector2 end=Vector2.zero;
			foreach(RaycastHit2D hit in hits)
			{
				if(hit.collider!=collider2D)continue;
				end=hit.point;
				break;
			}
			return (end-start).magnitude;
		}
		return 0;
	}
	
	public void Clear()
	{
		if(m_points!=null)m_points.Clear();
		if(mesh)mesh.Clear();
	}
	
	
	void FixedUpdate()
	{
		//部件的中心点，在一帧的移动距离
		Vector3 position=(Vector3)GetCentroid()+(rigidbody2D?(Vector3)rigidbody2D.velocity*Time.fixedDeltaTime:Vector3.zero);
		Vector3 localPosition = LocalParent ? LocalParent.InverseTransformPoint(position) : position;
		
		int i=0;
		// Points are stored oldest first, so expired points form a prefix that is removed in one
		// call.
		while(i<m_points.Count&&Time.time-m_points[i].m_CreationTime>=lifetime)
		{
			i++;
		}
		if(i>0)m_points.RemoveRange(0,i);
		
		if(Emit)
		{
			if(m_points.Count==0)
			{
				// The seed point is pushed along z by pointSqrDistance*20. With pointDistance 0.5,
				// that is z = -5. Its first distance check is therefore usually passed at once.
				Vector3 	start = (Vector3)GetCentroid() + Vector3.forward * -pointSqrDistance * 20;
				if(LocalParent)
					m_points.Add(new PointInfo(start, LocalParent.InverseTransformPoint(start), transform.right,Time.time));
				else
					m_points.Add(new PointInfo(start, start, transform.right,Time.time));
			}
			Vector3 lastPosition=m_points[m_points.Count-1].m_Pos;
			// Squared distances avoid a square root; a new point needs a move longer than
			// pointDistance.
			if((lastPosition-position).sqrMagnitude>pointSqrDistance)
			{
				Vector3 lastLocalPosition = m_points[m_points.Count - 1].m_LocalPos;
				//方向信息
				Vector3 up=(localPosition-lastLocalPosition).normalized;
				// Rotates the local movement direction by 90 degrees counter-clockwise. Moving
				// along (1,0) gives an edge offset along (0,1).
				up = new Vector3(-up.y, up.x);
				if(LocalParent){
					// A mirrored parent reverses x, so the offset's x is flipped to match.
					if(LocalParent.transform.lossyScale.x<0)
						up.x *= -1;
				}
				
				CurrentDir = (Vector2)up;
				//added new point
				m_points.Add(new PointInfo(position, localPosition, up, Time.time));
			}
		}
		
		displayCnt=m_points.Count;
		
		// At least two points are needed to form a ribbon segment.
		if(displayCnt<2)
		{
			//显示关掉
			trail.renderer.enabled=false;
			return;
		}
		
		trail.renderer.enabled=true;
		lifeTimeRatio=1/lifetime;
		
		Vector3[] newVertices;
		Vector2[] newUV;
		
		int[] newTriangles;
		Color[] newColors;
		//顶点数为显示点数的2倍
		newVertices=new Vector3[displayCnt*2];
		newUV=new Vector2[displayCnt*2];
		
		//使用索引化三角形
		newTriangles=new int[(displayCnt-1)*6];
		newColors=new Color[displayCnt*2];
		
		// mu runs from 0 at the oldest point to 1 at the newest. For example, 5 points give 0,
		// 0.25, 0.5, 0.75 and 1.
		float displayRatio=1.0f/(displayCnt-1);
		try
		{
			for(i=0;i<displayCnt;i++)
			{
				//当前中心点
				Vector3 current=i==displayCnt-1?position:m_points[i].m_Pos;
				
				//当前正在显示的点的进度值，用于计算插值
				float mu=i*displayRatio;
				
				//颜色计算
				Color c;
				
				// With no colours or one colour, the tail fades from clear. With two colours,
				// colors[0] is at the head and colors[1] is at the tail.
				if(colors.Length==0)
				{
					c=Color.Lerp(Color.clear,Color.white,mu);
				}
				else if(colors.Length==1)
				{
					c=Color.Lerp(Color.clear,colors[0],mu);
				}
				else if(colors.Length==2)
				{
					c=Color.Lerp(colors[1],colors[0],mu);
				}
				else
				{
					// baseRatio runs from Length-1 at the tail down to 0 at the head. For example,
					// with 3 colours and mu 0.25, baseRatio is 1.5, which blends colors[1] and
					// colors[2] halfway. The equality test keeps baseInt+1 inside the array at the
					// tail.
					float baseRatio=colors.Length-1-mu*(colors.Length-1);
					if(baseRatio==colors.Length-1)
					{
						c=colors[colors.Length-1];
					}
					else
					{
						int baseInt=(int)Mathf.Floor(baseRatio);
						float baseAfter=baseRatio-baseInt;
						c=Color.Lerp(colors[baseInt],colors[baseInt+1],baseAfter);
					}
				}
				
				newColors[2 * i] = c;
				newColors[2 * i + 1] = c;
				
				float width;
				if(widths.Count==0){
					width = 1.0f;
				}else if(widths.Count==1){
					width=widths[0];
				}else if(widths.Count==2){
					width=Mathf.Lerp(widths[1], widths[0], mu);
				}else{
					// Widths map along the trail the same way as colours, with widths[0] at the
					// head.
					float baseRatio=widths.Count-1-mu*(widths.Count-1);
					if(baseRatio==widths.Count-1)
					{
						//取最后一个长度值
						width=widths[widths.Count-1];
					}
					else
					{
						int baseInt=(int)Mathf.Floor(baseRatio);
						float baseAfter=baseRatio-baseInt;
						
						width=Mathf.Lerp(widths[baseInt],widths[baseInt+1],baseAfter);
					}
				}
				
				// Each point yields two vertices, half a width on either side along its stored
				// direction. Even the live head pair uses the last stored direction.
				newVertices[i * 2] = current + m_points[i].m_Up * width * 0.5f;
				newVertices[i * 2 + 1] = current - m_points[i].m_Up * width * 0.5f;
				// u runs along the trail's length and v runs across it.
				newUV[i*2]=new Vector2(mu,0);
				newUV[i*2+1]=new Vector2(mu,1);
				
				if (i > 0)
				{
					int index = (i - 1) * 6;
					int j = i * 2;
					//三角形
					newTriangles[index + 0] = j - 2;
					newTriangles[index + 1] = j - 1;
					newTriangles[index + 2] = j;
					
					newTriangles[index + 3] = j;
					newTriangles[index + 4] = j - 1;
					newTriangles[index + 5] = j + 1;
				}
			}
			
			trail.transform.position=Vector3.zero;
			trail.transform.rotation=Quaternion.identity;
			
			// Clearing first stops the old triangles from referring to vertices the new, shorter
			// array no longer has.
			mesh.Clear();
			mesh.vertices=newVertices;
			mesh.colors=newColors;
			mesh.uv=newUV;
			mesh.triangles=newTriangles;
		}
		catch(System.Exception e)
		{
			Debug.LogWarning("WTF");
			print(e);
		}
	}
}

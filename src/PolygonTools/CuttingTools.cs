/*
 * Slices 2D physics bodies along a segment. Cut raycasts the segment in both directions to get
 * entry and exit points per collider, turns box and circle colliders into polygon colliders, and
 * passes each polygon to SplitShape, which sorts its local-space vertices by which side of the
 * line they fall on. Each piece that passes SanityCheck becomes a new GameObject through
 * CreateSplitShape, with mass scaled by area. CopyJointForSubPieces then rebuilds joints on the
 * right piece, children are reparented to the nearest piece, and the original object is destroyed.
 * CreateCircle and CreateEllipse supply polygon outlines for circle colliders.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace PolygonTools {
	public static class CuttingTools {

		/// <summary>
		/// Walks the polygon once, giving each vertex side 0 or 1 of the line e→x. At each change
		/// of side it inserts the two cut points into the shape being left, so each output becomes
		/// a closed outline. A null collider yields two empty sets. splitSize then pushes the two
		/// inserted cut points along their neighbouring edges, opening a gap of roughly that width
		/// between the pieces.
		/// </summary>
		public static void SplitShape (PolygonCollider2D fixture, Vector2 entryPoint, Vector2 exitPoint, float splitSize, out Vertices first, out Vertices second) {
			if (fixture == null) {
				first = new Vertices();
				second = new Vertices();
				return;
			}

			// Get local points for entry/exit
			Vector2 e = fixture.rigidbody2D.transform.InverseTransformPoint(entryPoint);
			Vector2 x = fixture.rigidbody2D.transform.InverseTransformPoint(exitPoint);
				
			// Create a copy of the vertex array to work with     
			Vertices verts = new Vertices (fixture.points);
			
			// create our 2 new vertice set objects
			Vertices[] return_shapes = new Vertices[2];
			for (int i = 0; i < return_shapes.Length; ++i) {
				// Each output can hold at most every original vertex plus two cut points, so the
				// original count is only a starting capacity.
				return_shapes[i] = new Vertices(verts.Count);
			}
			
			// For each output, the index of the first of its two inserted cut points; -1 means
			// that side's pair was not inserted during the walk and is handled after the loop.
			int[] split_verts = new int[]{-1, -1};
			
			// Starts at -1 so the first vertex never counts as a crossing.
			int previousSide = -1;
			int currentSide;
			

			for (int i = 0; i < verts.Count; i++) {
				Vector2 edge = x-e;
				// (edge.y, -edge.x) is the edge turned a quarter turn clockwise, and a positive
				// dot product puts the vertex on side 0. Example: e=(0,0) and x=(1,0) give normal
				// (0,-1), so vertex (0,-1) scores 1 and goes to side 0, while (0,1) scores -1 and
				// goes to side 1. Points lying exactly on the line go to side 1.
				if (Vector2.Dot (new Vector2(edge.y, -edge.x), verts[i]-e) > float.Epsilon) {
					currentSide = 0;
				} else {
					currentSide = 1;
				}
				
				if (previousSide != currentSide) { // we're crossing to the other side
					// make sure our entry and exit points are added
					if (previousSide == 0) { // was 0 now 1, first add the end, then add the beginning on the other side
						// Previous shape closes here, this is the index of the vertex the second one opens with
						split_verts[0] = return_shapes[previousSide].Count;
						// Side 0 receives the pair as x then e, and side 1 as e then x.
						// split_verts records the first of the pair so the gap step below can find
						// both points.
						return_shapes[previousSide].Add(x);
						return_shapes[previousSide].Add(e);
					} else if (previousSide == 1) { // was 1 now 0, first add the beginning since we're opening this shape, then add the end on the other side
						// Next shape opens here, this is the index of the vertex the first one closes with
						split_verts[previousSide] = return_shapes[previousSide].Count;
						return_shapes[previousSide].Add(e);
						return_shapes[previousSide].Add(x);
					}
				}
				
				// add our vertice to one of the new shape vertice sets			
				return_shapes[currentSide].Add(verts[i]);
				
				previousSide = currentSide;
			}

			// FIXING THE SPLIT_VERTS ON THE FIRST AND LAST VERTICES
			if (split_verts[0] == -1) {
				split_verts[0] = return_shapes[0].Count;
				return_shapes[0].Add(x);
				return_shapes[0].Add(e);
			}
			if (split_verts[1] == -1) {
				split_verts[1] = return_shapes[1].Count;
				return_shapes[1].Add(e);
				return_shapes[1].Add(x);
			}
			
			// simply push the vertices away from the splitting line along their edges slightly - this fixes some nasty collider artifacts
			for (int shape_index = 0; shape_index < 2; ++shape_index) 
			{
				// This is the edge direction between the last and first vertices of both cutted piece
				Vector2 edgeToSplit;
				// The first cut point moves by splitSize toward the vertex before it, wrapping to
				// the last vertex when the pair starts at index 0.
				if(split_verts[shape_index] > 0)
					edgeToSplit = return_shapes[shape_index][split_verts[shape_index] - 1] - return_shapes[shape_index][split_verts[shape_index]];
				else
					edgeToSplit = return_shapes[shape_index][return_shapes[shape_index].Count - 1] - return_shapes[shape_index][0];

				edgeToSplit.Normalize();
				return_shapes[shape_index][split_verts[shape_index]] += splitSize * edgeToSplit;
				
				// The second cut point moves toward the vertex after it, wrapping to vertex 0 when
				// the pair ends the list.
				if (split_verts[shape_index] < return_shapes[shape_index].Count-2) 
				{
					edgeToSplit = return_shapes[shape_index][split_verts[shape_index]+2] - return_shapes[shape_index][split_verts[shape_index]+1];
				} 
				else 
				{
					edgeToSplit = return_shapes[shape_index][0] - return_shapes[shape_index][return_shapes[shape_index].Count-1];
				}
					
				edgeToSplit.Normalize();
				return_shapes[shape_index][split_verts[shape_index] + 1] += splitSize * edgeToSplit;
			}
			
			first = return_shapes[0];
			second = return_shapes[1];
		}

		/// <summary>
		/// Casts start→end to collect entry points and the hit colliders in order. It then casts
		/// end→start and inserts each hit at the front, so exit points also run from start to end.
		/// Each collider's entry point and its own exit point, found by its collider since one
		/// collider may lie inside another, are used as its cut line. thickness becomes
		/// SplitShape's gap size, and layerMask filters both casts.
		/// </summary>
		public static void Cut(Vector2 start, Vector2 end, float thickness, int layerMask) 
		{
			// Collider to cut
			List<Collider2D> cols = new List<Collider2D>();

			// Raycast fom start to end
			List<Vector2> pointA = new List<Vector2>();
			List<Vector2> pointB = new List<Vector2>();
			List<Collider2D> colsB = new List<Collider2D>();

			RaycastHit2D[] hits = Physics2D.RaycastAll(start, (end-start).normalized, (end-start).magnitude , layerMask);
			foreach(RaycastHit2D hit in hits)
			{
				pointA.Add(hit.point);
				cols.Add(hit.collider);
			}
			
			hits = Physics2D.RaycastAll(end, (start-end).normalized, (end-start).magnitude ,layerMask);
			foreach(RaycastHit2D hit in hits)
			{
				pointB.Insert(0, hit.point);
				colsB.Insert(0, hit.collider);
			}
			// rebuild cut line from A and B ensure the order
			
			if(pointA.Count + pointB.Count < 2)
			{
				return; // nothing to cut
			}
			
			// Try to split each cut object
			for(int objectID = 0 ; objectID < cols.Count ; objectID++)
			{
				if(cols[objectID].rigidbody2D == null || cols[objectID].rigidbody2D.isKinematic)
				{
					// We can't cut static or kinematic objects for the moment !
					continue;
				}
				
				// Cut all type of colliders ? Do we need this ?
				PolygonCollider2D poly = null;
				if(cols[objectID] is PolygonCollider2D)
				{
					poly = cols[objectID] as PolygonCollider2D;
				}
				else if(cols[objectID] is BoxCollider2D)
				{
					BoxCollider2D box = cols[objectID] as BoxCollider2D;
					// The box is rebuilt as a polygon collider on the same object, with corners
					// listed counter-clockwise from the bottom-left in local space.
					poly = box.gameObject.AddComponent<PolygonCollider2D>();
					float halfWidth = box.size.x/2.0f;
					float halfHeight = box.size.y/2.0f;
					
					Vector2 c  = new Vector2(-halfWidth, halfHeight);
					Vector2 c2 = new Vector2(halfWidth, halfHeight);
					Vector2 c3 = new Vector2(halfWidth, -halfHeight);
					Vector2 c4 = new Vector2(-halfWidth, -halfHeight);
					
					poly.points = new Vector2[]{ c4, c3, c2, c } ;

				}
				else if(cols[objectID] is CircleCollider2D)
				{
					
					CircleCollider2D circle = cols[objectID] as CircleCollider2D;
					poly = circle.gameObject.AddComponent<PolygonCollider2D>();
					// Example: radius 0.5 gives 0.5*2*π*20 ≈ 62.8, truncated to 62 edges.
					int nbEdges = (int)(circle.radius*2 * Mathf.PI * 20.0f); // One edge for a centimeter
					Vertices circl = CuttingTools.CreateCircle(circle.radius, nbEdges);
					poly.points = circl.ToArray();
					
					
				}
				// Collider types other than polygon, box and circle are left uncut.
				if(poly == null)
				{
					continue;
				}

				
				// Start cuting
				Vertices vertFirst, vertSecond;
				CuttingTools.SplitShape(poly, pointA[objectID], pointB[colsB.IndexOf(cols[objectID])], thickness, out vertFirst, out vertSecond);
				
				// Get initial area
				float initialArea = new Vertices(poly.points).GetArea();
				GameObject shape1 = null;
				GameObject shape2 = null;
				
				// Collects the zero, one or two pieces actually created, which the joint, script
				// and child steps work on.
				List<GameObject> newBoys = new List<GameObject>();
				// send this back to the editor again to create a new gameobject
				if(CuttingTools.SanityCheck(vertFirst))
				{
					// Compute new Mass
					float area = (vertFirst.GetArea());
					// Mass is shared by area. For example, original mass 4, initialArea 8 and
					// piece area 2 give 4*(2/8) = 1.
					shape1 = CuttingTools.CreateSplitShape(cols[objectID].name+"_CuttedFirstGO", cols[objectID], vertFirst, poly.rigidbody2D.mass*(area/initialArea));
					newBoys.Add(shape1);
				}
				
				if(CuttingTools.SanityCheck(vertSecond))
				{
					// Compute new Mass
					float area = (vertSecond.GetArea());				
					shape2 = CuttingTools.CreateSplitShape(cols[objectID].name+"_CuttedSecondGO", cols[objectID], vertSecond, poly.rigidbody2D.mass*(area/initialArea));
					newBoys.Add(shape2);
				}
				
				// Joints, children and destruction are handled only when at least one piece was
				// made. Otherwise the original object stays in the scene.
				if(shape1 || shape2)
				{
					CopyJointForSubPieces(poly.gameObject, newBoys);
					CopyScriptForSubPieces(poly.gameObject, newBoys);

					// Help others !
					for(int j = poly.transform.childCount - 1 ; j >= 0 ; j--)
					{
						// Children are visited from the last index down because reparenting
						// removes each one from poly.transform. Each child goes to the piece whose
						// origin is nearest, compared by squared distance.
						Transform child = poly.transform.GetChild(j);
						float minDist2 = float.MaxValue;
						Transform closest = null;
						foreach(GameObject boy in newBoys)
						{
							Vector3 diff = boy.transform.position - child.position;
							float diff2 = diff.sqrMagnitude;
							if(diff2 < minDist2)
							{
								minDist2 = diff2;
								closest = boy.transform;
							}
						}
						child.parent = closest;
					}
					
					// Finally destroy the origin
					GameObject.Destroy(cols[objectID].gameObject);
					
				}	
			}
		}

		static void CopyScriptForSubPieces(GameObject origin, List<GameObject> pieces) {
		}

		/// <summary>
		/// Scans every Joint2D in the scene. For each hinge, slider, distance or spring joint whose
		/// own or connected body is origin, it converts both anchors to world space. It picks the
		/// first piece whose collider contains origin's anchor and adds an equivalent joint. If no
		/// piece contains that point, no replacement is made. A joint with no connected body is
		/// anchored to the world, and its connected anchor stays in world space.
		/// </summary>
		static void CopyJointForSubPieces(GameObject origin, List<GameObject> pieces) {
			
			// For the moment take all kind of joints, even if not currently used
			Joint2D[] joints = UnityEngine.Object.FindObjectsOfType<Joint2D>();
			Vector2 Anchor = Vector2.zero;
			Vector2 ConnectedAnchor = Vector2.zero;
			
			
			// Dupplicate all joints involving the origin 
			foreach(Joint2D joint in joints)
			{
				if(joint is HingeJoint2D)
				{
					HingeJoint2D hj = joint as HingeJoint2D;
					if(hj.gameObject != origin && (hj.connectedBody == null || hj.connectedBody.gameObject != origin))
					{
						continue;
					}
					
					Rigidbody2D rbodyA = hj.rigidbody2D;
					Rigidbody2D rbodyB = hj.connectedBody;			
					
					Anchor = hj.anchor;
					Anchor = rbodyA.transform.TransformPoint(Anchor);
					ConnectedAnchor = hj.connectedAnchor;	
					ConnectedAnchor = rbodyB ? (Vector2)rbodyB.transform.TransformPoint(ConnectedAnchor) : ConnectedAnchor;
					
					// Find an object colliding with the anchor point
					Vector2 pointCheckOverlap = (rbodyA.gameObject == origin) ? Anchor : ConnectedAnchor ;
					foreach(GameObject piece in pieces)
					{
						if(piece.collider2D.OverlapPoint(pointCheckOverlap))
						{
							// Origin's end of the joint is replaced by the piece, and the other
							// end keeps its own object. The new component goes on goA, so if
							// origin was the connected body, the joint is added to the other body
							// and points at the piece.
							GameObject goA = (rbodyA.gameObject == origin) ? piece : rbodyA.gameObject ;
							GameObject goB = !rbodyB ? null : (rbodyB.gameObject == origin) ? piece : rbodyB.gameObject;
							
							HingeJoint2D HJ = goA.gameObject.AddComponent<HingeJoint2D>();
							HJ.connectedBody = goB ? goB.rigidbody2D : null;
							// Anchors were held in world space and are brought back into each new
							// owner's local frame. Each piece copies origin's transform, so
							// anchors on the piece's side come out unchanged.
							HJ.anchor = HJ.transform.InverseTransformPoint(Anchor);
							HJ.connectedAnchor = goB ? (Vector2)goB.transform.InverseTransformPoint(ConnectedAnchor) : ConnectedAnchor;
							HJ.motor = hj.motor;
							HJ.limits = hj.limits;
							HJ.useMotor = hj.useMotor;
							HJ.useLimits = hj.useLimits;
							HJ.collideConnected = hj.collideConnected;
							break;
						}
					}
					// The old joint is removed immediately, whether or not a replacement was
					// added.
					UnityEngine.Object.DestroyImmediate(joint);
				}
				else if(joint is SliderJoint2D)
				{
					// Follows the same steps as the hinge case, and also carries over the slide
					// angle.
					SliderJoint2D sj = joint as SliderJoint2D;
					if(sj.gameObject != origin && (sj.connectedBody == null || sj.connectedBody.gameObject != origin))
					{
						continue;
					}
					
					Rigidbody2D rbodyA = sj.rigidbody2D;
					Rigidbody2D rbodyB = sj.connectedBody;			
					
					Anchor = sj.anchor;
					Anchor = rbodyA.transform.TransformPoint(Anchor);
					ConnectedAnchor = sj.connectedAnchor;	
					ConnectedAnchor = rbodyB ? (Vector2)rbodyB.transform.TransformPoint(ConnectedAnchor) : ConnectedAnchor;
					
					// Find an object colliding with the anchor point
					Vector2 pointCheckOverlap = (rbodyA.gameObject == origin) ? Anchor : ConnectedAnchor ;
					foreach(GameObject piece in pieces)
					{
						if(piece.collider2D.OverlapPoint(pointCheckOverlap))
						{
							GameObject goA = (rbodyA.gameObject == origin) ? piece : rbodyA.gameObject ;
							GameObject goB = !rbodyB ? null : (rbodyB.gameObject == origin) ? piece : rbodyB.gameObject;
							
							SliderJoint2D SJ = goA.gameObject.AddComponent<SliderJoint2D>();
							SJ.connectedBody = goB ? goB.rigidbody2D : null;
							SJ.anchor = SJ.transform.InverseTransformPoint(Anchor);
							SJ.connectedAnchor = goB ? (Vector2)goB.transform.InverseTransformPoint(ConnectedAnchor) : ConnectedAnchor;
							SJ.motor = sj.motor;
							SJ.limits = sj.limits;
							SJ.useMotor = sj.useMotor;
							SJ.useLimits = sj.useLimits;
							SJ.angle = sj.angle;
							SJ.collideConnected = sj.collideConnected;
							break;
						}
					}
					UnityEngine.Object.DestroyImmediate(joint);
					
				}
				else if(joint is DistanceJoint2D)
				{
					// Follows the same steps, carrying over only distance and collideConnected
					// besides the anchors.
					DistanceJoint2D dj = joint as DistanceJoint2D;
					if(dj.gameObject != origin && (dj.connectedBody == null || dj.connectedBody.gameObject != origin))
					{
						continue;
					}
					
					Rigidbody2D rbodyA = dj.rigidbody2D;
					Rigidbody2D rbodyB = dj.connectedBody;			
					
					Anchor = dj.anchor;
					Anchor = rbodyA.transform.TransformPoint(Anchor);
					ConnectedAnchor = dj.connectedAnchor;	
					ConnectedAnchor = rbodyB ? (Vector2)rbodyB.transform.TransformPoint(ConnectedAnchor) : ConnectedAnchor;
					
					// Find an object colliding with the anchor point
					Vector2 pointCheckOverlap = (rbodyA.gameObject == origin) ? Anchor : ConnectedAnchor ;
					foreach(GameObject piece in pieces)
					{
						if(piece.collider2D.OverlapPoint(pointCheckOverlap))
						{
							GameObject goA = (rbodyA.gameObject == origin) ? piece : rbodyA.gameObject ;
							GameObject goB = !rbodyB ? null : (rbodyB.gameObject == origin) ? piece : rbodyB.gameObject;
							
							DistanceJoint2D DJ = goA.gameObject.AddComponent<DistanceJoint2D>();
							DJ.connectedBody = goB ? goB.rigidbody2D : null;
							DJ.anchor = DJ.transform.InverseTransformPoint(Anchor);
							DJ.connectedAnchor = goB ? (Vector2)goB.transform.InverseTransformPoint(ConnectedAnchor) : ConnectedAnchor;
							DJ.distance = dj.distance;
							DJ.collideConnected = dj.collideConnected;
							break;
						}
					}
					UnityEngine.Object.DestroyImmediate(joint);
					
				}
				else if(joint is SpringJoint2D)
				{
					// Follows the same steps, carrying over distance, dampingRatio, frequency and
					// collideConnected.
					SpringJoint2D springJoint = joint as SpringJoint2D;
					if(springJoint.gameObject != origin && (springJoint.connectedBody == null || springJoint.connectedBody.gameObject != origin))
					{
						continue;
					}
					
					Rigidbody2D rbodyA = springJoint.rigidbody2D;
					Rigidbody2D rbodyB = springJoint.connectedBody;			
					
					Anchor = springJoint.anchor;
					Anchor = rbodyA.transform.TransformPoint(Anchor);
					ConnectedAnchor = springJoint.connectedAnchor;	
					ConnectedAnchor = rbodyB ? (Vector2)rbodyB.transform.TransformPoint(ConnectedAnchor) : ConnectedAnchor;
					
					// Find an object colliding with the anchor point
					Vector2 pointCheckOverlap = (rbodyA.gameObject == origin) ? Anchor : ConnectedAnchor ;
					foreach(GameObject piece in pieces)
					{
						if(piece.collider2D.OverlapPoint(pointCheckOverlap))
						{
							GameObject goA = (rbodyA.gameObject == origin) ? piece : rbodyA.gameObject ;
							GameObject goB = !rbodyB ? null : (rbodyB.gameObject == origin) ? piece : rbodyB.gameObject;
							
							SpringJoint2D SJ2 = goA.gameObject.AddComponent<SpringJoint2D>();
							SJ2.connectedBody = goB ? goB.rigidbody2D : null;
							SJ2.anchor = SJ2.transform.InverseTransformPoint(Anchor);
							SJ2.connectedAnchor = goB ? (Vector2)goB.transform.InverseTransformPoint(ConnectedAnchor) : ConnectedAnchor;
							SJ2.collideConnected = springJoint.collideConnected;
							SJ2.distance = springJoint.distance;
							SJ2.dampingRatio = springJoint.dampingRatio;
							SJ2.frequency = springJoint.frequency;
							break;
						}
					}
					UnityEngine.Object.DestroyImmediate(joint);
				}
			}
			
		}

				
		/// <summary>
		/// Builds a dynamic body from local-space vertices. It copies layer, world scale, position,
		/// rotation and parent from the original, so the local outline lands where that part of the
		/// original was. Velocity, angular velocity and collision detection mode carry over as
		/// well. MeshFromPolygonCollider takes its texture and material from the original's
		/// SpriteRenderer, or from its MeshRenderer, which is checked second and wins when both
		/// exist.
		/// </summary>
		static GameObject CreateSplitShape(string name, Collider2D OriginCollider, Vertices vertices, float mass) {
			
			// Create output gameobject and set basic components
			GameObject go = new GameObject(name);


			PolygonCollider2D col  = go.AddComponent<PolygonCollider2D>();
			Rigidbody2D rb         = go.AddComponent<Rigidbody2D>();
			go.layer = OriginCollider.gameObject.layer;
			col.transform.localScale = OriginCollider.transform.lossyScale;
			col.points = vertices.ToArray();
			col.transform.position = OriginCollider.transform.position;
			col.transform.rotation = OriginCollider.transform.rotation;
			col.transform.parent = OriginCollider.transform.parent;
			
			
			// Manually copy rigidbody values.
			rb.velocity = OriginCollider.rigidbody2D.velocity;
			rb.angularVelocity = OriginCollider.rigidbody2D.angularVelocity;
			rb.isKinematic = false;
			rb.mass = mass;
			rb.collisionDetectionMode = OriginCollider.rigidbody2D.collisionDetectionMode;
			
			var meshGenerator = go.AddComponent<MeshFromPolygonCollider>();
			SpriteRenderer spriteComponent = OriginCollider.GetComponent<SpriteRenderer>();
			if(spriteComponent)
			{
				meshGenerator.m_Texture = spriteComponent.sprite.texture;
				meshGenerator.m_Material = spriteComponent.material;
			}
			
			MeshRenderer meshComponent = OriginCollider.GetComponent<MeshRenderer>();
			if(meshComponent)
			{
				meshGenerator.m_Texture = meshComponent.material.mainTexture;
				// A copy of the material is made, so setting its main texture in Start touches
				// only this piece.
				meshGenerator.m_Material = UnityEngine.Object.Instantiate(meshComponent.material) as Material;
			}
			
			return go;
		}

		public static Vertices CreateCircle(float radius, int numberOfEdges) {

			return CreateEllipse(radius, radius, numberOfEdges);
		}

		public static Vertices CreateEllipse(float xRadius, float yRadius, int numberOfEdges) {
			Vertices vertices = new Vertices();
			
			// Vertex 0 is at angle 0, then i runs from n-1 down to 1 with y negated. Example: n=4
			// with radii 1 gives (1,0), (0,1), (-1,0), (0,-1), which is counter-clockwise.
			float stepSize = 2*Mathf.PI / numberOfEdges;
			vertices.Add(new Vector2(xRadius, 0));
			for (int i = numberOfEdges - 1; i > 0; --i) {
				vertices.Add(new Vector2(xRadius * Mathf.Cos(stepSize * i), -yRadius * Mathf.Sin(stepSize * i)));
			}
			
			return vertices;
		}
			
		/// <summary>
		/// Rejects outlines with fewer than three vertices or an area below 0.01 local units. This
		/// filters out the two-point side of a cut that never crossed the polygon.
		/// </summary>
		private static bool SanityCheck(Vertices vertices) {
			if (vertices.Count < 3) return false;
			if (vertices.GetArea() < 0.01f) return false;
			for (int i = 0; i < vertices.Count; ++i) {
				int pind = i;
				int nind = i+1 < vertices.Count ? i+1 : 0;
				if ((vertices[nind] - vertices[pind]).sqrMagnitude < 0) return false;
			}
			return true;
		}
		
		
	}
}

// Stand-in for the Unity engine: Transform, a real hierarchy of local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale relative to the parent; the world values are derived.</summary>
	public class Transform : Component
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		/// <summary>
		/// Internal in this stub, whereas Unity's Transform exposes localRotation publicly; code
		/// outside the engine reaches the local rotation here only through localEulerAngles.
		/// </summary>
		internal Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentField is null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField is null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField is null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>World scale, ignoring the skew rotated parents would add.</summary>
		public Vector3 lossyScale
		{
			get { return parentField is null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
		}

		/// <summary>Setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here, while Unity's
		/// Transform.GetChild throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		void SetParent(Transform newParent)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scl = lossyScale;
			bool wasActive = owner.activeInHierarchy;
			if (!(parentField is null))
			{
				parentField.children.Remove(this);
			}
			parentField = newParent;
			if (!(parentField is null))
			{
				parentField.children.Add(this);
			}
			position = pos;
			rotation = rot;
			Vector3 ps = parentField is null ? Vector3.one : parentField.lossyScale;
			localScale = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			if (!wasActive && owner.activeInHierarchy)
			{
				Engine.Wake(owner);
			}
			else if (wasActive && !owner.activeInHierarchy)
			{
				Engine.StopCoroutines(owner);
			}
		}

		/// <summary>Rotates by Euler angles (degrees) about the local axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentField is null ? q : parentField.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentField is null ? p : parentField.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRotation) * (q - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
	}
}

/*
 * Base for what a path lays down, with each hook an empty virtual for subclasses to fill.
 * StartDecoration and InitDraw store the path before calling Begin or the protected InitDraw, so
 * overrides can read Path; FinishDraw only runs Release.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
	public class Decorator : MonoBehaviour
	{
		protected Path path;

		public virtual Color GuidelineColor { get; }

		public Path Path
		{
			get { return path; }
		}

		public Vector2 CurrentPosition { get; protected set; }

		public virtual void Init()
		{
		}

		public GameObject StartDecoration(Path path, bool preview = false)
		{
			this.path = path;
			return Begin(preview);
		}

		protected virtual GameObject Begin(bool preview = false)
		{
			// With no override, starting a decoration yields no object, so callers can get null.
			return null;
		}

		public virtual void EndDecoration()
		{
		}

		public virtual void MakePreview()
		{
		}

		public virtual void UpdateDecoration()
		{
		}

		public virtual void Press()
		{
		}

		public virtual void Release()
		{
		}

		public void InitDraw(Path path)
		{
			this.path = path;
			InitDraw();
		}

		protected virtual void InitDraw()
		{
		}

		public void FinishDraw()
		{
			Release();
		}

		public virtual void BeginDraw(Vector2 point)
		{
		}

		public virtual void EndDraw()
		{
		}

		public virtual void MoveCharacter(Vector2 point)
		{
		}

		public virtual void Draw(List<Vector2> points)
		{
		}
	}
}

/*
 * Drives single behaviours through the test engine: each test resets it, builds objects by hand,
 * steps frames with Engine.Frame and checks transforms, fields or captured console output.
 * NewCamera and Scaler build the shared scene, a camera ten units behind the origin and a
 * half-screen scale object, and both begin with Engine.Reset, so no test sees objects left by
 * another.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Exposes the inherited mirror field and counts OnReposition calls, so tests can see what
	/// EZScaleObject does internally.
	/// </summary>
	class Editor : EZScaleObject
	{
		public int repositioned;
		public EZScreenPlacementMirror Mirror { get { return mirror; } }

		void OnReposition() { repositioned++; }
	}

	static Camera NewCamera()
	{
		Engine.Reset();
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	/// <summary>
	/// Builds a 2:1 object at the origin, local scale (2, 1, 0), aimed at screen point (480, 320)
	/// ten units deep and sized to half the screen on each axis; drawn decides whether it gets a
	/// Renderer.
	/// </summary>
	static Editor Scaler(bool drawn = true)
	{
		Camera cam = NewCamera();
		GameObject g = new GameObject("Scaled");
		if (drawn) g.AddComponent<Renderer>();
		g.transform.localScale = new Vector3(2, 1, 0);
		Editor scaler = g.AddComponent<Editor>();
		scaler.renderCamera = cam;
		scaler.screenPos = new Vector3(480, 320, 10);
		scaler.horizontalScale = scaler.verticalScale = .5f;
		return scaler;
	}

	/// <summary>
	/// Worked cases on a 960 by 640 screen: fitting half the width gives 480 wide and, keeping 2:1,
	/// 240 tall; fitting half the height gives 320 tall and 640 wide; without the aspect ratio both
	/// halves apply, 480 by 320, with two repositioning calls expected.
	/// </summary>
	[Theory]
	[InlineData(EZScaleObject.SCALING_METHOD.HORIZONTAL, true, 480, 240, 0)]
	[InlineData(EZScaleObject.SCALING_METHOD.VERTICAL, true, 640, 320, 0)]
	[InlineData(EZScaleObject.SCALING_METHOD.HORIZONTAL, false, 480, 320, 2)]
	public void ScaleObjectFitsTheScreenAtStartAndKeepsItsSize(EZScaleObject.SCALING_METHOD axis, bool keepAspectRatio, float width, float height, int repositioned)
	{
		Editor scaler = Scaler();
		scaler.scaleAxis = axis;
		scaler.keepAspectRatio = keepAspectRatio;
		// The off-centre start shows that PositionOnScreen moves the object: point (480, 320) at
		// depth 10 from the camera at z = -10 is expected at the origin.
		scaler.transform.position = new Vector3(3, 3, 3);
		Engine.Frame();
		scaler.PositionOnScreen();
		Assert.Equal(Vector3.zero, scaler.transform.position);
		Assert.Equal(width, scaler.GetScreenSize().x, 1);
		Assert.Equal(height, scaler.GetScreenSize().y, 1);
		Assert.Equal(repositioned, scaler.repositioned);
	}

	[Fact]
	public void ScaleObjectKeepsTheScaleOfAnObjectNotDrawn()
	{
		Editor scaler = Scaler(false);
		Engine.Frame();
		Assert.Equal(new Vector3(2, 1, 0), scaler.transform.localScale);
	}

	[Fact]
	public void ScaleObjectMirrorsOnlyOutOfPlayModeAndTellsAChange()
	{
		Editor scaler = Scaler();
		// In play mode DoMirror should create no mirror; the rest runs with Application.isPlaying
		// cleared, restored in finally so later tests stay in play mode.
		scaler.DoMirror();
		Assert.Null(scaler.Mirror);
		Application.isPlaying = false;
		try
		{
			scaler.DoMirror();
			Assert.IsType<EZScaleObjectMirror>(scaler.Mirror);
			Assert.False(scaler.Mirror.DidChange(scaler));
			scaler.verticalScale = 1;
			Assert.True(scaler.Mirror.DidChange(scaler));
			// Mirroring again applies the vertical scale of 1, a full 640-pixel height, and
			// resyncs the mirror so it reports no change until screenPos moves.
			scaler.DoMirror();
			Assert.Equal(640, scaler.GetScreenSize().y, 1);
			Assert.False(scaler.Mirror.DidChange(scaler));
			scaler.screenPos = Vector3.zero;
			Assert.True(scaler.Mirror.DidChange(scaler));
		}
		finally
		{
			Application.isPlaying = true;
		}
	}

	[Fact]
	public void BasicSampleHandsItsTextsToSampleUIAndPicksWhatIsUnderAPoint()
	{
		NewCamera();
		BasicSample sample = new GameObject("Sample").AddComponent<BasicSample>();
		sample.statusText = "status";
		GameObject ball = new GameObject("Ball");
		ball.AddComponent<SphereCollider>();
		Engine.Frame();
		Assert.Equal("Help text here", sample.UI.helpText);
		Assert.Equal("status", sample.UI.StatusText);
		Assert.Equal(8.66f, SampleBase.GetWorldPos(new Vector2(960, 320)).x, 2);
		// The ray through the screen centre should hit the sphere collider at the origin, and the
		// one through the corner nothing.
		Assert.Same(ball, SampleBase.PickObject(new Vector2(480, 320)));
		Assert.Null(SampleBase.PickObject(new Vector2(0, 0)));
	}

	[Fact]
	public void ObjectFinderLogsTheSpriteNamesOnce()
	{
		Engine.Reset();
		new GameObject("Left").AddComponent<SimpleSprite>();
		new GameObject("Right").AddComponent<SimpleSprite>();
		ObjectFinder finder = new GameObject("Finder").AddComponent<ObjectFinder>();
		finder.doitnow = true;
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		// Two frames with doitnow set must print the names once, and doitnow is expected cleared
		// afterwards.
		Engine.Frame();
		Engine.Frame();
		Console.SetOut(console);
		Assert.Equal("Left\nRight\n\n", output.ToString());
		Assert.False(finder.doitnow);
	}

	[Fact]
	public void DragTrailRunsFromTheDragStartWhileDragged()
	{
		Engine.Reset();
		GameObject line = new GameObject("Line");
		LineRenderer prefab = line.AddComponent<LineRenderer>();
		Engine.Prefab(line);
		GameObject dragged = new GameObject("Dragged");
		dragged.AddComponent<DragTrail>().lineRendererPrefab = prefab;
		Engine.Frame();
		LineRenderer trail = dragged.GetComponentInChildren<LineRenderer>();
		Assert.False(trail.enabled);
		// The position held when OnDragBegin arrives becomes the trail start, so the later move
		// yields a line from (1, 2, 0) to (4, 6, 0).
		dragged.transform.position = new Vector3(1, 2, 0);
		dragged.GetComponent<DragTrail>().SendMessage("OnDragBegin");
		dragged.transform.position = new Vector3(4, 6, 0);
		Engine.Frame();
		Assert.True(trail.enabled);
		Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(4, 6, 0) }, trail.positions);
		dragged.GetComponent<DragTrail>().SendMessage("OnDragEnd");
		Assert.False(trail.enabled);
	}

	[Fact]
	public void FaceCameraTurnsWithTheCameraOnceOneIsSet()
	{
		Camera cam = NewCamera();
		FaceCamera face = new GameObject("Face").AddComponent<FaceCamera>();
		face.transform.localEulerAngles = new Vector3(0, 90, 0);
		Engine.Frame();
		Assert.Equal(90, face.transform.localEulerAngles.y, 3);
		face.cam = cam;
		cam.transform.localEulerAngles = new Vector3(20, 30, 0);
		Engine.Frame();
		Assert.Equal(cam.transform.forward, face.transform.forward);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DontDestroyOnLoadKeepsItsObjectAndItsChildrenIfAsked(bool includeChildren)
	{
		Engine.Reset();
		GameObject kept = new GameObject("Kept");
		GameObject child = new GameObject("Child");
		child.transform.parent = kept.transform;
		// The component is added while the object is inactive and activated only after the private
		// m_includeChildren flag is set through reflection, so the flag is already in place when
		// the object becomes active.
		kept.active = false;
		DontDestroyOnLoad keeper = kept.AddComponent<DontDestroyOnLoad>();
		typeof(DontDestroyOnLoad).GetField("m_includeChildren", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(keeper, includeChildren);
		kept.active = true;
		// An empty level builder makes the load create nothing; casting each object to bool checks
		// whether it survived the load.
		Application.levelBuilder = level => { };
		Application.LoadLevelAsync("Next");
		Engine.Frame();
		Assert.True(kept);
		Assert.Equal(includeChildren, (bool)child);
	}

	[Fact]
	public void WaitSpinnerTurnsWhileActive()
	{
		Engine.Reset();
		WaitSpinner spinner = new GameObject("Spinner").AddComponent<WaitSpinner>();
		// Sixty frames should add five degrees of roll, and a frame spent inactive adds none.
		for (int i = 0; i < 60; i++)
			Engine.Frame();
		Assert.Equal(5, spinner.transform.localEulerAngles.z, 3);
		spinner.gameObject.active = false;
		Engine.Frame();
		Assert.Equal(5, spinner.transform.localEulerAngles.z, 3);
	}
}

/*
 * Declares inspector-set screenshot settings: the cameras, canvas scalers, output directory, file
 * prefix and target resolutions, plus shoot and pause-after-shot toggles, a private shooting flag
 * and a CameraMover reference.
 */
using TordeRel;
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class Screenshooter : InitializationBehaviour
{
	[Serializable]
	public class Resolution
	{
		public int width = default;
		public int height = default;
	}

	[SerializeField]
	private Camera[] cameras = default;
	[SerializeField]
	private CanvasScaler[] canvasScalers = default;
	[SerializeField]
	private string directory = "Screenshots";
	[SerializeField]
	private string prefix = "Screenshot";
	[SerializeField]
	private Resolution[] resolutions = default;
	[SerializeField]
	private bool shoot = default;
	[SerializeField]
	private bool pauseAfterShot = default;

	private bool isShooting = false;
	private CameraMover cameraMover;
}

/*
 * Base for map targets of the kinds in TargetType. It holds a target's package, name, prerequisite
 * targets and path placement, while unlock and done state live in TargetProfile.instance. The
 * constructor subscribes to each prerequisite's Changed event, so a change there calls SetChanged
 * here and passes on down the chain of dependent targets. SetDone records completion in the
 * profile, then signals the change.
 */
using UnityEngine;
using System;
using CsvHelper;
using TordeRel;
using GundalfProtoBuf;
using MathExt;

public abstract class TargetInfo : DependencyObject {

	[NonSerialized] public PackageInfo packageInfo;
	[NonSerialized] public string name;
	[NonSerialized] public TargetInfo[] preTargets;
	[NonSerialized] public string pathName;
	[NonSerialized] public float pathPositionBias;

	public enum TargetType {
		LEVEL,
		STORY,
		BARRIER,
		REWARD
	}
	public abstract TargetType GetTargetType();

	[NonSerialized] public int assignedIdAtMap = -99;
	[NonSerialized] public string targetInfo = string.Empty;


	public abstract int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass);


	public TargetInfo(PackageInfo packageInfo, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias) {

		this.packageInfo = packageInfo;

		this.name = name;
		this.preTargets = preLevels;
		this.pathName = pathName;
		this.pathPositionBias = pathPositionBias;

		// A null preLevels means the target has no prerequisites and subscribes to nothing.
		if (preLevels != null) {
			for (int i = 0; i < preLevels.Length; i++) {
				TargetInfo level = preLevels[i];
				level.Changed += this.OnPreviousNodeChanged;
			}
		}
	}
	private void OnPreviousNodeChanged(IDependencyObject dependencyObject) {
		this.SetChanged();
	}

	public bool IsTargetUnlocked() {
		return TargetProfile.instance.IsTargetUnlocked(this);
	}

	public bool IsTargetDone() {
		return TargetProfile.instance.IsLevelDone(this);
	}

	public virtual void SetDone() {
		TargetProfile.instance.SetTargetDone(this);
		this.SetChanged();
	}
}

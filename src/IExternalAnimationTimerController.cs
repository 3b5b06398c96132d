/// <summary>
/// Drives the animation timers registered with it instead of their own clock.
/// </summary>
public interface IExternalAnimationTimerController
{
	void RegisterAnimationTimer(AnimationTimer timer);
}

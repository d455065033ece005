// Base class for representing the state and progress of achievements.
public abstract class AchievementBase
{
	/// <summary>
	/// The setters are protected, so outside code only reads these values and subclasses such as
	/// CyleBex.Achievement change them.
	/// </summary>
	public virtual string Identifier     { get; protected set; }
    public virtual string DisplayName    { get; protected set; }
    public virtual string Description    { get; protected set; }
    public virtual bool IsHidden         { get; protected set; }
    public virtual float CurrentAmount   { get; protected set; }
    public virtual float TargetAmount    { get; protected set; }
    public virtual bool HasClaimed       { get; protected set; }
    public virtual string AdditionalData { get; protected set; }

    /// <summary>
    /// This is a ratio, not a percentage: a current amount of 3 against a target of 4 gives 0.75.
    /// </summary>
    public float PercentComplete { get { return CurrentAmount / TargetAmount; } }
    /// <summary>
    /// True once the current amount reaches the target; for example, 4 of 4 gives 1.0.
    /// </summary>
    public bool HasCompleted     { get { return PercentComplete >= 1.0f; } }

    /// <summary>
    /// Lists every stored field for logging, with the derived HasCompleted in place of
    /// PercentComplete.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Identifier: {0}, DisplayName: {1}, Description: {2}, IsHidden: {3}, CurrentAmount: {4}, TargetAmount: {5}, HasCompleted: {6}, HasClaimed: {7}, AdditionalData: {8}", 
            Identifier, DisplayName, Description, IsHidden, CurrentAmount, TargetAmount, HasCompleted, HasClaimed, AdditionalData);
    }
}

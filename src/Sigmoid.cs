/// <summary>
/// The logistic curve y_min + y_range / (1 + e^(-slope * (x - x_offset))), set from A/B variables.
/// </summary>
public class Sigmoid
{
	readonly float m_y_min;
	readonly float m_y_range;
	readonly float m_slope;
	readonly float m_x_offset;

	public Sigmoid(float y_min, float y_range, float slope, float x_offset)
	{
		m_y_min = y_min;
		m_y_range = y_range;
		m_slope = slope;
		m_x_offset = x_offset;
	}
}

/// <summary>
/// Stores a colour as hue in degrees with saturation and value as plain doubles, and offers float
/// accessors that present hue scaled to 0-1, so H 180 reads as 0.5.
/// </summary>
public struct HsvColor
{
	public double H;
	
	public double S;
	
	public double V;

	public float normalizedH
	{
		get
		{
			return (float)H / 360f;
		}
		set
		{
			H = value * 360.0;
		}
	}

	public float normalizedS
	{
		get
		{
			return (float)S;
		}
		set
		{
			S = value;
		}
	}

	public float normalizedV
	{
		get
		{
			return (float)V;
		}
		set
		{
			V = value;
		}
	}

	public HsvColor(double h, double s, double v)
	{
		this.H = h;
		this.S = s;
		this.V = v;
	}

	public override string ToString()
	{
		// Prints each component to two decimals, e.g. {180.00,0.50,1.00}.
		return "{" + H.ToString("f2") + "," + S.ToString("f2") + "," + V.ToString("f2") + "}";
	}
}

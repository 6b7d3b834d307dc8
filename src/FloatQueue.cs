/*
 * Time-weighted moving average of the values given over the last `window` seconds, keeping at most
 * `capacity` samples. Each sample weighs its dt; the oldest one counts only for its part inside the
 * window. Samples with no time (dt 0, as while paused) are ignored.
 */
public class FloatQueue
{
	public float smoothValue;
	private float[] values;
	private float[] times;
	private float window;
	private int head;
	private int count;

	public FloatQueue(int capacity, float window)
	{
		values = new float[capacity];
		times = new float[capacity];
		this.window = window;
	}

	public void update(float value, float dt)
	{
		if(dt <= 0)
		{
			return;
		}
		if(count == values.Length)
		{
			head = (head + 1) % values.Length;
			count--;
		}
		int last = (head + count) % values.Length;
		values[last] = value;
		times[last] = dt;
		count++;

		float sum = 0;
		float time = 0;
		int used = 0;
		while(used < count && time < window)
		{
			int i = (head + count - 1 - used) % values.Length;
			float w = times[i] < window - time ? times[i] : window - time;
			sum += values[i] * w;
			time += w;
			used++;
		}
		head = (head + count - used) % values.Length;
		count = used;
		smoothValue = sum / time;
	}

	public void reset()
	{
		head = 0;
		count = 0;
		smoothValue = 0;
	}

	public void setSmoothVaule(float value)
	{
		reset();
		update(value, window);
	}
}

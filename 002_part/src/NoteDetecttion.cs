using UnityEngine;

public class NoteDetecttion : MonoBehaviour {

	/// <summary>
	/// This must match the mixer's output rate, or every derived frequency scales by the ratio
	/// between the two.
	/// </summary>
	private const int FREQUENCY = 48000; //48kHz
	/// <summary>
	/// GetSpectrumData needs a power-of-two array length between 64 and 8192, and both buffers use
	/// this length.
	/// </summary>
	private const int SAMPLECOUNT = 1024; //2^10
	private const float REFVALUE = 0.1f; //RMS value for 0dB
	private const float THRESHOLD = 0.02f; // minimum amplitude to extract pitchz
	
	private bool initialized;	// AudioListener.GetOutputData,
								// AudioListener.GetSpectrumData works only
								// when there's a clip attached to game object
								// So add a silent mic input to an audio source
								
	private bool microphoneClip;
	public bool debug = false ;
	public static NoteDetecttion P;
	AudioClip recordedClip;

	private float[] samples;	// Sample array, to store values from
								// AudioListener.GetOutputData

	private float[] spectrum; 	// Frequency spectrum like an equalizer,
								// to store values from
								// AudioListener.GetSpectrumData,
								// Returns the data of audio source mixed
								// to the listener
								
	private float rmsValue;		// Root Mean Square value of the sound
								// sqrt((Vr*Vr+Vi*Vi)/2) where Vr means Real
								// Part of Voltage and Vi means Imaginary Part
	private float dbValue;		// Numerical value of the sound in
								// Decibel terms, 20*log10(rms/reference)
	private float volume;		// Mean of the sound volume
	private float pitchValue;	// For getting the pitch
	private float pitchValue2;	// For getting the pitch with zero-crossing
								// method
	
	public Transform pitchTrans;
	public Transform volumeTrans;
	
	//Interface
	public float GetFreq()
	{
		return HumanFreq(200,800)*1000;
	}
	public float GetRMS()
	{
		return rmsValue*1000;
	}
	public float GetDB()
	{
		return dbValue;
	}
	public float GetPitch()
	{
		return pitchValue;
	}
	public float GetPitch2()
	{
		return pitchValue2;
	}
	public float GetVolume()
	{
		return volume*1000;
	}
	// Use this for initialization
	void Awake()
	{
		// This is a single shared instance, so the last NoteDetecttion to run Awake becomes P.
		P =this;
	}
	public void   Init()
	{
		samples = new float[SAMPLECOUNT];
		spectrum = new float[SAMPLECOUNT];
		initialized = true;
	}
	void Start()
	{
		Init ();
	}
	void Update()
	{
		// This reads the previous frame's analysis, because AnalyzeSound runs afterwards. The bar
		// shows only when the RMS is between about 0.0178 and 0.562 (±15 dB around 0.1). Silence
		// gives -Infinity dB, which hides the bar.
		if(Mathf.Abs(GetDB())<15)
		{
			pitchTrans.localScale =  new Vector3(1,GetPitch()/1000,1);
		}
		else
		{
			pitchTrans.localScale =  new Vector3(1,0,1);
		}
		AnalyzeSound();
	}

	void OnGUI()
	{
		if(debug)
		{
			GUILayout.Label("Freq :"+GetFreq());
			GUILayout.Label("Rms :"+GetRMS());
			GUILayout.Label("Pitch2 :"+GetPitch2());
			GUILayout.Label("Volume :"+GetVolume());
			GUILayout.Label("DB :"+GetDB());
		}
	}
	
	void AnalyzeSound()
	{
		// AudioListener.GetOutputData()
		// This function provides you the raw sample data in the range -1 and +1
		// Data is gathered from the Audio Listener, after the Sources have
		// been mixed together and PAFilters have been applied.
		AudioListener.GetOutputData(samples, 1); //Fill array with samples
		//1: First Channel, 2:Second Channel
		
		// Sum squared samples : summing up the sample values
		float sum = 0;
		for (int i=0; i < SAMPLECOUNT; i++)
			sum += Mathf.Pow(samples[i],2);
		
		rmsValue = Mathf.Sqrt(sum / SAMPLECOUNT); // RMS value
		//Vrms values help when calculating power factor, power quality and
		//circuit efficiency
		
		dbValue = 20 * Mathf.Log10(rmsValue / REFVALUE); // dB

		// AudioListener.GetSpectrumData()
		// Reads the spectrum data for left and right channels separately or both,
		// depending on the setting of channel parameter.
		// The length of passed vector determines sample count.
		AudioListener.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
		
		// max variable is set to THRESHOLD to have the maximum value above
		// THRESHOLD.
		float max = THRESHOLD;
		// If no bin exceeds THRESHOLD, maxN stays 0 and pitchValue becomes 0.
		int maxN = 0;
		for (int i=0; i < SAMPLECOUNT; i++) //for all samples
		{
			// finding maximum value from the spectrum
			if (spectrum[i] > max && spectrum[i] > THRESHOLD)
			{
				max = spectrum[i];
				maxN = i; // maxN is the index of max
			}
		}
		
		// calculation of volume
		volume = 0;
		sum = 0;
		for (int i=0; i < SAMPLECOUNT; i++)
		{
			sum += Mathf.Abs(samples[i]); //sum of all samples
		}
		volume = sum / SAMPLECOUNT; // mean of the sample sum
		
		// Zero-Crossing method
		int crossings = 0;
		float pren = 0f;
		for (int i = 0; i < SAMPLECOUNT; i++)
		{ 
			float n = samples[i];
			// Mathf.Sign(0) returns 1, so the initial pren of 0 counts a crossing when the first
			// sample is negative.
			if ( Mathf.Sign(n) != Mathf.Sign(pren) ) crossings++;
			pren = n;
		}
		// This is crossings per 1024 samples times 1000. For example, 100 crossings gives 97.66.
		pitchValue2 = crossings*1000f/SAMPLECOUNT;

		// Parabol ile Yaklaşma İşlemi 
		float freqN = maxN; // pass the index to a float variable
		// Edge bins have no neighbour on one side. An interior maxN always has spectrum[maxN]
		// above THRESHOLD, so the divisions never divide by zero.
		if (maxN > 0 && maxN < SAMPLECOUNT-1) { // interpolate index using
												// neighbours
			float dL = spectrum[maxN-1] / spectrum[maxN];
			float dR = spectrum[maxN+1] / spectrum[maxN];
			freqN += 0.5f * (dR*dR - dL*dL);
		}

		// frequency between 0 and 24,000 is divided by 1024
		pitchValue = freqN * (FREQUENCY / 2) / SAMPLECOUNT;
	}
	
	float HumanFreq(float fLow, float fHigh)
	{
		// This converts Hz to a bin index. With 200..800 Hz, n1 = floor(8.53) = 8 and n2 =
		// floor(34.13) = 34.
		int n1 = (int)Mathf.Floor(fLow * SAMPLECOUNT*2 / FREQUENCY);
		int n2 = (int)Mathf.Floor(fHigh * SAMPLECOUNT*2 / FREQUENCY);
		float sum = 0;
		for (int i=n1; i<=n2; i++) {
			sum += spectrum[i];
		}
		// This averages the inclusive bin range, which is 27 bins for 200..800 Hz.
		return ( sum / ((n2-n1)+1) );
	}
}

using UnityEngine;

/// <summary>
/// Provides a simple day and night cycle by modulating the skybox exposure over time.
/// </summary>
public class DayAndNight : MonoBehaviour
{
    /// <summary>
    /// Half the duration of a full day-night cycle, in seconds.
    /// </summary>
    private float DayLength = 360f;
    
    /// <summary>
    /// Calculated frequency of the exposure oscillation.
    /// </summary>
    private float DayFrequency;
    
    /// <summary>
    /// Current exposure value that affects skybox brightness.
    /// </summary>
    private float exposure;
    
    /// <summary>
    /// Baseline exposure around which the cycle oscillates.
    /// </summary>
    private float defaultExposure = 0.8f;
    
    /// <summary>
    /// Initializes frequency based on day length.
    /// </summary>
    void Start ()
    {
	    // With cos(t*pi/360), one full cycle takes 720 seconds.
	    DayFrequency = Mathf.PI / DayLength;
    }
	
    /// <summary>
    /// Updates exposure every frame and applies it to skybox material and ambient intensity.
    /// </summary>
    void Update ()
    {
        // Exposure swings between 0.5 and 1.1 and starts at its peak of 1.1 when Time.time is 0.
        exposure = defaultExposure + Mathf.Cos(Time.time * DayFrequency) * 0.3f;
	    RenderSettings.skybox.SetFloat("_Exposure", exposure);
	    // Ambient light follows the same value, so scene lighting dims along with the sky.
	    RenderSettings.ambientIntensity = exposure;
    }
}

/*
 * Drives layered looping engine audio from an RPM value. Each frame, Update divides
 * engineCurrentRPM by maxRPMLimit and feeds that ratio into volume and pitch curves for each
 * AudioSource. Start builds the sources on this GameObject, OnDisable destroys them, and OnEnable
 * schedules a delayed rebuild. The throttle state picks whether the on-throttle or off-throttle
 * layer of each band is heard, and the other layer is muted. A reverse pass then overwrites those
 * settings when isReversing is set, and LateUpdate adds or removes the rev limiter and reverse
 * sources when their enable flags change at runtime.
 */
using System.Collections;
using UnityEngine;

public class RealisticEngineSound : MonoBehaviour
{

    /// <summary>
    /// engineCurrentRPM divided by maxRPMLimit is the input to every curve, so with the default
    /// limit 3500 RPM evaluates each curve at 0.5. doplerAmount is copied to a source's
    /// spatialBlend only when that source is created, so later changes affect only sources made
    /// afterwards.
    /// </summary>
    public float engineCurrentRPM, maxRPMLimit = 7000f, doplerAmount = 0.5f;
    /// <summary>
    /// Read every frame by Update; nothing in this class writes them.
    /// </summary>
    public bool gasPedalPressing, isReversing;
    /// <summary>
    /// Both flags can change at runtime: LateUpdate creates or destroys the matching source, and
    /// Update also creates a missing reverse source.
    /// </summary>
    public bool useRPMLimit = true, enableReverseGear = true;

    public AudioClip idleClip;
    public AnimationCurve idleVolCurve, idlePitchCurve;

    public AudioClip lowOffClip, lowOnClip;
    public AnimationCurve lowVolCurve, lowPitchCurve;

    public AudioClip medOffClip, medOnClip;
    public AnimationCurve medVolCurve, medPitchCurve;

    public AudioClip highOffClip, highOnClip;
    /// <summary>
    /// highVolReversingCurve replaces highVolCurve for the highOn layer while reversing.
    /// </summary>
    public AnimationCurve highVolCurve, highPitchCurve, highVolReversingCurve;

    public AudioClip maxRPMClip;
    public AnimationCurve maxRPMVolCurve, maxRPMPitchCurve;

    public AudioClip reversingClip;
    public AnimationCurve reversingVolCurve, reversingPitchCurve;

    /// <summary>
    /// Created at runtime with AddComponent and destroyed in OnDisable, so they exist only while
    /// the component is enabled.
    /// </summary>
    AudioSource engineIdle, lowOff, lowOn, medOff, medOn, highOff, highOn, maxRPM, reversing;

    /// <summary>
    /// Computed at the start of Update and reused by LateUpdate in the same frame.
    /// </summary>
    float clipsValue;

    /// <summary>
    /// Unity calls this once, and WaitForStart calls it again after each re-enable. The
    /// off-throttle sources get their clips here but are not played; Update starts lowOff and
    /// highOff the first time the pedal is released.
    /// </summary>
    void Start()
    {

        // Audio source creation

        engineIdle = gameObject.AddComponent<AudioSource>();
        engineIdle.clip = idleClip;
        engineIdle.Play();
        engineIdle.loop = true;
        engineIdle.spatialBlend = doplerAmount;

        lowOn = gameObject.AddComponent<AudioSource>();
        lowOn.clip = lowOnClip;
        lowOn.Play();
        lowOn.loop = true;
        lowOn.spatialBlend = doplerAmount;

        lowOff = gameObject.AddComponent<AudioSource>();
        lowOff.clip = lowOffClip;
        lowOff.spatialBlend = doplerAmount;

        medOn = gameObject.AddComponent<AudioSource>();
        medOn.clip = medOnClip;
        medOn.Play();
        medOn.loop = true;
        medOn.spatialBlend = doplerAmount;

        medOff = gameObject.AddComponent<AudioSource>();
        medOff.clip = medOffClip;
        medOff.spatialBlend = doplerAmount;

        highOn = gameObject.AddComponent<AudioSource>();
        highOn.clip = highOnClip;
        highOn.Play();
        highOn.loop = true;
        highOn.spatialBlend = doplerAmount;

        highOff = gameObject.AddComponent<AudioSource>();
        highOff.clip = highOffClip;
        highOff.spatialBlend = doplerAmount;

        // RPM Limit

        if (useRPMLimit && maxRPM == null)
        {
            // The null check skips this when LateUpdate has already made a limiter source in the
            // frames before a delayed rerun of Start, so only one limiter source exists.
            maxRPM = gameObject.AddComponent<AudioSource>();
            maxRPM.clip = maxRPMClip;
            maxRPM.Play();
            maxRPM.loop = true;
            maxRPM.spatialBlend = doplerAmount;
        }

        // Reverse gear

        if (enableReverseGear && reversing == null)
        {
            // As with the limiter, an existing reverse source is kept rather than duplicated.
            reversing = gameObject.AddComponent<AudioSource>();
            reversing.clip = reversingClip;
            reversing.Play();
            reversing.loop = true;
            reversing.spatialBlend = doplerAmount;
        }

    }

    /// <summary>
    /// On the first enable, Unity's own Start has already built the sources within the 0.15 s wait,
    /// so nothing happens. After a disable, the sources destroyed in OnDisable compare equal to
    /// null, so Start is rerun to rebuild them.
    /// </summary>
    IEnumerator WaitForStart()
    {
        yield return new WaitForSeconds(.15f);

        if (engineIdle == null)
        {
            Start();
        }
    }

    /// <summary>
    /// The limiter and reverse sources are destroyed here only while their flags are set; when a
    /// flag is off, LateUpdate is what removes that source.
    /// </summary>
    void OnDisable()
    {

        Destroy(engineIdle);
        Destroy(lowOn);
        Destroy(lowOff);
        Destroy(medOn);
        Destroy(medOff);
        Destroy(highOn);
        Destroy(highOff);

        if (useRPMLimit && maxRPM != null)
        {
            Destroy(maxRPM);
        }

        if (enableReverseGear && reversing != null)
        {
            Destroy(reversing);
        }

    }

    void OnEnable()
    {        
        // This also runs before Unity's first Start call, which is why the rebuild is delayed and
        // conditional rather than done here directly.
        StartCoroutine(WaitForStart());
    }

    void Update()
    {
     
        // With maxRPMLimit 7000 and 5250 RPM the ratio is 0.75; RPM above the limit gives ratios
        // over 1, so the curves decide what is heard past the limit.
        clipsValue = engineCurrentRPM / maxRPMLimit;

        // While the sources are absent, such as during the wait after re-enabling, the whole
        // update is skipped.
        if (engineIdle != null)
        {
            engineIdle.volume = idleVolCurve.Evaluate(clipsValue);
            engineIdle.pitch = idlePitchCurve.Evaluate(clipsValue);

            // Restarts the idle loop if its playback has stopped.
            if (!engineIdle.isPlaying)
            {
                engineIdle.Play();
                engineIdle.loop = true;
            }

            // Gas pedal is pressing

            if (gasPedalPressing)
            {
                
                // Low On

                lowOn.volume = lowVolCurve.Evaluate(clipsValue);
                // Each band's on and off layers share one volume and pitch curve. Switching the
                // pedal therefore swaps which clip is heard at the same level, while the other
                // layer is set to volume 0 but keeps playing.
                lowOn.pitch = lowPitchCurve.Evaluate(clipsValue);

                if (!lowOn.isPlaying)
                {
                    lowOn.Play();
                    lowOn.loop = true;
                }

                // Low Off

                lowOff.volume = 0f;

                // Medium On

                medOn.volume = medVolCurve.Evaluate(clipsValue);
                medOn.pitch = medPitchCurve.Evaluate(clipsValue);

                if (!medOn.isPlaying)
                {
                    medOn.Play();
                    medOn.loop = true;
                }

                // Medium Off

                medOff.volume = 0f;

                // High On

                highOn.volume = highVolCurve.Evaluate(clipsValue);
                highOn.pitch = highPitchCurve.Evaluate(clipsValue);

                if (!highOn.isPlaying)
                {
                    highOn.Play();
                    highOn.loop = true;
                }

                // High Off

                highOff.volume = 0f;

                // Whenever the gear is enabled, a reverse source is kept alive at volume 0, and is
                // created if missing, so it is ready when isReversing turns on.
                if(enableReverseGear)
                {
                    if(reversing != null)
                    {
                        reversing.volume = 0;
                    }
                    else
                    {
                        reversing = gameObject.AddComponent<AudioSource>();
                        reversing.clip = reversingClip;
                        reversing.Play();
                        reversing.loop = true;
                        reversing.spatialBlend = doplerAmount;
                        reversing.volume = 0;
                    }
                }
            }

            // Gas pedal is not pressing
            else
            {

                // Low Off

                lowOff.volume = lowVolCurve.Evaluate(clipsValue);
                // lowOff and highOff first begin playing here, because Start does not play the
                // off-throttle sources.
                lowOff.pitch = lowPitchCurve.Evaluate(clipsValue);

                if (!lowOff.isPlaying)
                {
                    lowOff.Play();
                    lowOff.loop = true;
                }

                // Low On

                lowOn.volume = 0f;

                // Medium Off

                medOff.volume = medVolCurve.Evaluate(clipsValue);
                medOff.pitch = medPitchCurve.Evaluate(clipsValue);

                if (!medOff.isPlaying)
                {
                    medOff.Play();
                    medOff.loop = true;
                }

                // Medium On

                medOn.volume = 0f;

                // High Off

                highOff.volume = highVolCurve.Evaluate(clipsValue);
                highOff.pitch = highPitchCurve.Evaluate(clipsValue);

                if (!highOff.isPlaying)
                {
                    highOff.Play();
                    highOff.loop = true;
                }

                // High On

                highOn.volume = 0f;

                if (enableReverseGear)
                {
                    if (reversing != null)
                    {
                        reversing.volume = 0;
                    }
                    else
                    {
                        reversing = gameObject.AddComponent<AudioSource>();
                        reversing.clip = reversingClip;
                        reversing.Play();
                        reversing.loop = true;
                        reversing.spatialBlend = doplerAmount;
                        reversing.volume = 0;
                    }
                }
            }

            // RPM Limit    
            if(useRPMLimit && maxRPM != null)
            {
                // The limiter's volume follows its curve regardless of throttle, so the curve
                // alone decides at which ratio it becomes audible.
                maxRPM.volume = maxRPMVolCurve.Evaluate(clipsValue);
                maxRPM.pitch = maxRPMPitchCurve.Evaluate(clipsValue);
            }

            // Reverse Gear

            if (enableReverseGear && isReversing)
            {

                // This runs after the throttle branches and overwrites their volumes and pitches,
                // so while reversing the sound no longer depends on the pedal. lowOff and medOff
                // carry the low and mid bands, highOff is muted, highOn uses
                // highVolReversingCurve, and the reverse clip follows its own curves.
                if (reversing != null)
                {
                    lowOff.volume = lowVolCurve.Evaluate(clipsValue);
                    lowOff.pitch = lowPitchCurve.Evaluate(clipsValue);

                    if (!lowOff.isPlaying)
                    {
                        lowOff.Play();
                        lowOff.loop = true;
                    }

                    lowOn.volume = 0f;

                    medOff.volume = medVolCurve.Evaluate(clipsValue);
                    medOff.pitch = medPitchCurve.Evaluate(clipsValue);

                    if (!medOff.isPlaying)
                    {
                        medOff.Play();
                        medOff.loop = true;
                    }

                    medOn.volume = 0f;

                    highOff.volume = 0;
                    highOff.pitch = highPitchCurve.Evaluate(clipsValue);

                    if (!highOff.isPlaying)
                    {
                        highOff.Play();
                        highOff.loop = true;
                    }

                    highOn.volume = highVolReversingCurve.Evaluate(clipsValue);
                    highOn.pitch = highPitchCurve.Evaluate(clipsValue);

                    reversing.volume = reversingVolCurve.Evaluate(clipsValue);
                    reversing.pitch = reversingPitchCurve.Evaluate(clipsValue);
                }
                else
                {
                    // Same settings as the branch above, applied after first creating the missing
                    // reverse source.
                    reversing = gameObject.AddComponent<AudioSource>();
                    reversing.clip = reversingClip;
                    reversing.Play();
                    reversing.loop = true;
                    reversing.spatialBlend = doplerAmount;

                    lowOff.volume = lowVolCurve.Evaluate(clipsValue);
                    lowOff.pitch = lowPitchCurve.Evaluate(clipsValue);

                    if (!lowOff.isPlaying)
                    {
                        lowOff.Play();
                        lowOff.loop = true;
                    }

                    lowOn.volume = 0f;

                    medOff.volume = medVolCurve.Evaluate(clipsValue);
                    medOff.pitch = medPitchCurve.Evaluate(clipsValue);

                    if (!medOff.isPlaying)
                    {
                        medOff.Play();
                        medOff.loop = true;
                    }

                    medOn.volume = 0f;

                    highOff.volume = 0;
                    highOff.pitch = highPitchCurve.Evaluate(clipsValue);

                    if (!highOff.isPlaying)
                    {
                        highOff.Play();
                        highOff.loop = true;
                    }

                    highOn.volume = highVolReversingCurve.Evaluate(clipsValue);
                    highOn.pitch = highPitchCurve.Evaluate(clipsValue);

                    reversing.volume = reversingVolCurve.Evaluate(clipsValue);
                    reversing.pitch = reversingPitchCurve.Evaluate(clipsValue);
                }
                           
            }
        }

    }

    /// <summary>
    /// Applies changes to the two optional flags after Update has set this frame's volumes and
    /// pitches.
    /// </summary>
    void LateUpdate()
    {

    
        // Destroy Reverse Gear if disabled

        if(!enableReverseGear && reversing != null)
        {
            // Once destroyed, the field compares equal to null, so Update recreates the source if
            // the flag is set again.
            Destroy(reversing);
        }
    

        // Create RPM limit setting if enabled

        if (useRPMLimit)
        {
            if(maxRPM == null)
            { 
                // Volume and pitch are set at once, so the new source matches the curves this
                // frame instead of playing at AudioSource defaults until the next Update.
                maxRPM = gameObject.AddComponent<AudioSource>();
                maxRPM.clip = maxRPMClip;
                maxRPM.Play();
                maxRPM.loop = true;
                maxRPM.spatialBlend = doplerAmount;
                maxRPM.volume = maxRPMVolCurve.Evaluate(clipsValue);
                maxRPM.pitch = maxRPMPitchCurve.Evaluate(clipsValue);
            }
        }

        // Destroy RPM limit setting if disabled     

        else if(maxRPM != null)
        {
            Destroy(maxRPM);
        }

    }

}

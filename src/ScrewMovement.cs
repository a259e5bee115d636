/*
 * Moves an object in discrete screw-like steps, where each step adds a fixed local translation and
 * a fixed turn about the local up axis, measured from the pose captured in Start.
 * TransitionToNextStep is a coroutine that eases from the current step's pose to the next one. At
 * the same time it cross-fades two sets of lights, and it advances the step counter only when it
 * finishes. The two public getters report the next step's offset from the initial pose.
 */
using UnityEngine;
using System.Collections;

public class ScrewMovement : MonoBehaviour
{
    public Vector3 TranslationPerStep = new Vector3(0, -10, 0);
    public float RotationPerStep = 90;
    public float TransitionTime = 1;
    
    /// <summary>
    /// Captured in Start, so they stay zero until Start has run; every step pose is computed from
    /// these.
    /// </summary>
    private Vector3 initialPosition;
    private Quaternion initialRotation;
    
    private int currentStep;

    void Start()
    {
        initialPosition = transform.localPosition;
        initialRotation = transform.localRotation;
    }

    public IEnumerator TransitionToNextStep(Light[] fadeOut, Light[] fadeIn)
    {
        var startPosition = determinePositionForStep(currentStep);
        var endPosition = determinePositionForStep(currentStep + 1);
        var startRotation = determineRotationForStep(currentStep);
        var endRotation = determineRotationForStep(currentStep + 1);
        
        // Smoothstep eases the motion in and out; the loop usually exits a little before t reaches
        // TransitionTime, and a TransitionTime of zero or less skips it entirely with no yield.
        for (var t = 0f; t < TransitionTime; t += Time.deltaTime)
        {
            var smoothT = Mathf.SmoothStep(0, 1, t / TransitionTime);

            transform.localPosition = Vector3.Lerp(startPosition, endPosition, smoothT);
            transform.localRotation = Quaternion.Slerp(startRotation, endRotation, smoothT);

            // Intensities are set to absolute values from 0 to 1, not scaled from the lights' own
            // intensities.
            foreach (var light in fadeOut)
            {
                light.intensity = 1 - smoothT;
            }
            
            foreach (var light in fadeIn)
            {
                light.intensity = smoothT;
            }
            
            yield return null;
        }
        
        // Snapping to the exact end values covers the last partial frame the loop never reaches.
        transform.localPosition = endPosition;
        transform.localRotation = endRotation;

        foreach (var light in fadeOut)
        {
            light.intensity = 0;
        }

        foreach (var light in fadeIn)
        {
            light.intensity = 1;
        }
        
        currentStep++;
    }
    
    public Vector3 GetWorldPositionDeltaForNextStep()
    {
        // This is the cumulative offset, not one step's translation: at currentStep 1 with the
        // default (0,-10,0) it returns (0,-20,0).
        return TranslationPerStep * (currentStep + 1);
    }
    
    public Quaternion GetWorldRotationDeltaForNextStep()
    {
        return Quaternion.AngleAxis(RotationPerStep * (currentStep + 1), Vector3.up);
    }

    private Vector3 determinePositionForStep(int step)
    {
        return initialPosition + TranslationPerStep * step;
    }
    
    private Quaternion determineRotationForStep(int step)
    {
        // Multiplying on the right applies the turn about the object's initial local up axis: step
        // 2 with the default 90 gives a 180 degree turn.
        return initialRotation * Quaternion.AngleAxis(RotationPerStep * step, Vector3.up);
    }
}

/*
 * Declares two parameterless calls that start and stop recording, returning nothing.
 */
using UnityEngine;

public interface IGLinkRecord
{
    void startRecord();
    void stopRecord();
}

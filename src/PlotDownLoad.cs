/*
 * Holds references to the download UI and a downLoading flag. PlotDownload returns early while
 * that flag is set, and DownLoadErr clears it.
 */
using UnityEngine;

public class PlotDownLoad
{
    private UISlider ProgressSlider;
    private UILabel ProgressLabel;
    private UILabel ProgressText;

    private float curProgress;
    private bool downLoading;
    WWW www;

    private void PlotDownload()
    {
        if (downLoading) return;


    }

    private void DownLoadErr(string show, byte id)
    {
        downLoading = false;
    }

    private void InitDownLoadUI(byte id)
    {

    }

    private void UpdateProgress(float progress)
    {

    }
}

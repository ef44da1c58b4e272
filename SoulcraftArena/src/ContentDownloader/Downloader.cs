/*
 * Downloads a URL into a temp file, resuming from the file's current length. Download makes one
 * request to learn the full size and open the file for appending. A second request then asks for a
 * byte range starting at the file's end. Its response and every read after it are handled in
 * callbacks off the caller's thread, reading 1024-byte chunks until the server sends no more. Each
 * outcome closes the resources, sets Status and calls the matching delegate.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.ContentDownloader
{
  public class Downloader
  {
    private const int BufferSize = 1024;
    
    /// <summary>
    /// Written from the async callbacks, so code on another thread sees it change during a
    /// download.
    /// </summary>
    public DownloaderStates Status;
    private bool downloadRunning;
    private string url;
    private string tempFilePath;
    private Stream outStream;

    private byte[] dataBuffer;
    private HttpWebRequest request;
    private HttpWebResponse response;
    private Stream responseStream;
    private long resumePosition;
    private long fullDownloadSize;

    public DownloadProgressDelegate OnDownloadProgress { private get; set; }
    
    public DownloadFinishedDelegate OnDownloadFinished { private get; set; }
    
    public DownloadFailedDelegate OnDownloadFailed { private get; set; }
    
    public Downloader(string url, string tempFilePath)
    {
      dataBuffer = new byte[BufferSize];
      request = null;
      response = null;
      responseStream = null;
      
      this.url = url;
      this.tempFilePath = tempFilePath;
      Status = DownloaderStates.Idle;
    }
    
    public void Download()
    {
      // A second call while downloadRunning is set returns at once.
      if (downloadRunning) return;
      downloadRunning = true;

      try
      {
        // calc start position
        request = (HttpWebRequest) WebRequest.Create(url);
        using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
        {
          outStream = Delta.Utilities.Helpers.FileHelper.Open(tempFilePath, FileMode.Append);
          fullDownloadSize = response.ContentLength;
        }

        // resume download on temp file end
        request = (HttpWebRequest) WebRequest.Create(url);
        // Append mode puts the position at the file's end, so this is the count of bytes already
        // saved and the start of the requested range.
        resumePosition = outStream.Position;
        request.AddRange((int)resumePosition);

        Status = DownloaderStates.WaitingForServerResponse;
        Thread thread = new Thread(() => request.BeginGetResponse(ResponseCallback, null)) { IsBackground = true };
        thread.Start();
      } 
      catch (WebException e)
      {
        DownloadFailed("Message: " + e.Message + " Status: " + e.Status);
 
      }
      catch (Exception e)
      {
        DownloadFailed("Source: " + e.Source + " Message: " + e.Message);
      }      
    }

    private void ResponseCallback(IAsyncResult asyncResult)
    {
      // A 416 reply means the range starts at or past the file's end; it is taken as an already
      // complete file and reported as finished.
      try
      {
        // fetch response and stream
        response = (HttpWebResponse) request.EndGetResponse(asyncResult);
        
        // check for full content and reopen for override
        if (response.ContentLength + resumePosition > fullDownloadSize)
        {
          // The reply plus the saved bytes exceeding the full size means the whole file is coming,
          // so the file is truncated and written from zero. Example: full 10000, saved 4000; a
          // ranged reply of 6000 sums to 10000 and appending goes on, a full reply of 10000 sums
          // to 14000 and the file restarts.
          resumePosition = 0;
          outStream.Close();
          outStream = Delta.Utilities.Helpers.FileHelper.Open(tempFilePath, FileMode.Create);
        }
        
        // start transfer
        Status = DownloaderStates.TransferringData;
        responseStream = response.GetResponseStream();
        responseStream.BeginRead(dataBuffer, 0, BufferSize, ReadCallback, null);

      }
      catch (WebException e)
      {
        // probably the temp file has already been loaded to the hole
        if (e.Response != null && ((HttpWebResponse)e.Response).StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
          DownloadFinished();
        else
          DownloadFailed("Message: " + e.Message + " Status: " + e.Status);
      }
      catch (Exception e)
      {
        DownloadFailed("Message: " + e.Message);
      }
    }
    
    private void DownloadFailed(string reason)
    {
      Log.Warning(reason);
      SafeCloseResources();
      Status = DownloaderStates.Failed;
      
      if (OnDownloadFailed != null)
        OnDownloadFailed(reason);
    }

    private void DownloadFinished()
    {
      SafeCloseResources();
      Status = DownloaderStates.Finished;
      
      if (OnDownloadFinished != null)
        OnDownloadFinished();
    }
    
    private void SafeCloseResources()
    {
      if (request != null)
        request = null;
      
      if (response != null)
        response.Close();
      
      if (responseStream != null)
        responseStream.Close();
      
      if (outStream != null)
        outStream.Close();
    }

    private void ReadCallback(IAsyncResult asyncResult)
    {
      try
      {
        int bytesRead = responseStream.EndRead(asyncResult);

        if (bytesRead > 0)
        {
          // Progress reports the bytes now in the file against the reply length plus the bytes
          // saved before it.
          outStream.Write(dataBuffer, 0, bytesRead);
          
          if (OnDownloadProgress != null)
            OnDownloadProgress(outStream.Position, response.ContentLength + resumePosition);

          responseStream.BeginRead(dataBuffer, 0, BufferSize, ReadCallback, null);
        }
        else
        {
          // A read of zero bytes marks the end of the response.
          DownloadFinished();
        }
      }
      catch (WebException e )
      {
        DownloadFailed("Message: " + e.Message + " Status: " + e.Status);
      }
      catch (Exception e)
      {
        DownloadFailed("Message: " + e.Message);
      }
    }
    
    public delegate void DownloadProgressDelegate(long bytesDownloaded, long bytesTotal);
    
    public delegate void DownloadFinishedDelegate();
    
    public delegate void DownloadFailedDelegate(string reason);
  }
}

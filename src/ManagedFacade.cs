/*
 * Implements the boolean switch accessors of IManagedFacade by forwarding each call to a static
 * CliCppWrapper function. The handle returned by CliCppWrapper.getNativeFacade() is passed as the
 * first argument. No field here holds that handle or any flag value, so every Get reads state and
 * every Set writes state kept behind that handle. A value set through one instance is therefore
 * seen by any code that reaches the same native facade. Disposal follows the standard two-method
 * pattern with an empty virtual hook.
 */
using System;
using System.Runtime.InteropServices;

namespace FPMXlClientCli
{
   public partial class ManagedFacade : IManagedFacade, IDisposable
   {
      /// <summary>
      /// Does no work and acquires no handle, because every accessor looks the native facade up
      /// again when it is called.
      /// </summary>
      public ManagedFacade () 
      {
      }

      /// <summary>
      /// The U1 attributes repeat those on the interface members, keeping the one-byte boolean form
      /// on the implementation as well.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetIgnoreComments()
      {
         // getNativeFacade() is evaluated on every call and its result passed straight on, with no
         // check on the handle in this method.
         return CliCppWrapper.getIgnoreComments (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetIgnoreComments([MarshalAs(UnmanagedType.U1)] bool ignoreComments)
      {
         // The value is handed over as given, with no comparison against the current setting, so
         // setting the same value twice makes two native calls.
         CliCppWrapper.setIgnoreComments (CliCppWrapper.getNativeFacade (), ignoreComments);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetCommentFunctionCalled()
      {
         return CliCppWrapper.getCommentFunctionCalled (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetCommentFunctionCalled([MarshalAs(UnmanagedType.U1)] bool commentFunctionCalled)
      {
         CliCppWrapper.setCommentFunctionCalled (CliCppWrapper.getNativeFacade (), commentFunctionCalled);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetCommentSendFunctionCalled()
      {
         return CliCppWrapper.getCommentSendFunctionCalled (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetCommentSendFunctionCalled([MarshalAs(UnmanagedType.U1)] bool commentSendFunctionCalled)
      {
         CliCppWrapper.setCommentSendFunctionCalled (CliCppWrapper.getNativeFacade (), commentSendFunctionCalled);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetGatherCommentsToSubmit()
      {
         return CliCppWrapper.getGatherCommentsToSubmit (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetGatherCommentsToSubmit([MarshalAs(UnmanagedType.U1)] bool gatherCommentsToSubmit)
      {
         CliCppWrapper.setGatherCommentsToSubmit (CliCppWrapper.getNativeFacade (), gatherCommentsToSubmit);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetStopCachingSaveComments()
      {
         return CliCppWrapper.getStopCachingSaveComments (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetStopCachingSaveComments([MarshalAs(UnmanagedType.U1)] bool stopCachingSaveComments)
      {
         CliCppWrapper.setStopCachingSaveComments (CliCppWrapper.getNativeFacade (), stopCachingSaveComments);
      }

      /// <summary>
      /// The data switches mirror the comment switches one for one. IgnoreData, DataFunctionCalled,
      /// DataSendFunctionCalled and GatherDataToSubmit match IgnoreComments, CommentFunctionCalled,
      /// CommentSendFunctionCalled and GatherCommentsToSubmit. StopCachingSaveComments has no data
      /// counterpart.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetIgnoreData()
      {
         return CliCppWrapper.getIgnoreData (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetIgnoreData([MarshalAs(UnmanagedType.U1)] bool ignoreData)
      {
         CliCppWrapper.setIgnoreData (CliCppWrapper.getNativeFacade (), ignoreData);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetDataFunctionCalled()
      {
         return CliCppWrapper.getDataFunctionCalled (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetDataFunctionCalled([MarshalAs(UnmanagedType.U1)] bool dataFunctionCalled)
      {
         CliCppWrapper.setDataFunctionCalled (CliCppWrapper.getNativeFacade (), dataFunctionCalled);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetDataSendFunctionCalled()
      {
         return CliCppWrapper.getDataSendFunctionCalled (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetDataSendFunctionCalled([MarshalAs(UnmanagedType.U1)] bool dataSendFunctionCalled)
      {
         CliCppWrapper.setDataSendFunctionCalled (CliCppWrapper.getNativeFacade (), dataSendFunctionCalled);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetGatherDataToSubmit()
      {
         return CliCppWrapper.getGatherDataToSubmit (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetGatherDataToSubmit([MarshalAs(UnmanagedType.U1)] bool gatherDataToSubmit)
      {
         CliCppWrapper.setGatherDataToSubmit (CliCppWrapper.getNativeFacade (), gatherDataToSubmit);
      }

      /// <summary>
      /// Only the boolean switch is forwarded here; the interface pairs it with GetConnectionsName,
      /// which returns the gathered result.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetGatherConnections()
      {
         return CliCppWrapper.getGatherConnections (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetGatherConnections ([MarshalAs(UnmanagedType.U1)] bool gatherConnections)
      {
         CliCppWrapper.setGatherConnections (CliCppWrapper.getNativeFacade (), gatherConnections);
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetCacheDeactivated()
      {
         return CliCppWrapper.getCacheDeactivated (CliCppWrapper.getNativeFacade ());
      }

      /// <summary>
      /// deactivateCache is forwarded as is, and nothing else in this class changes with it.
      /// </summary>
      public virtual void SetCacheDeactivated ([MarshalAs(UnmanagedType.U1)] bool deactivateCache)
      {
         CliCppWrapper.setCacheDeactivated (CliCppWrapper.getNativeFacade (), deactivateCache);
      }


      /// <summary>
      /// Empty hook of the dispose pattern. disposing is true when called from Dispose(), and a
      /// derived class overrides this method to release what it holds.
      /// </summary>
      protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
      }

      /// <summary>
      /// The hook runs with true before SuppressFinalize. This ordering means the runtime is told
      /// to skip finalization only after cleanup has completed without throwing.
      /// </summary>
      public void Dispose ()
      {
         Dispose (true);
         GC.SuppressFinalize (this);
      }
   }
}

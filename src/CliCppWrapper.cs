/*
 * Marshals two-dimensional arrays of mixed values between managed code and the native client.
 * Outgoing arrays are flattened in row order into Cell structs with a type code, and cell buffers
 * returned by native calls are read back into new managed arrays. Every export takes the facade
 * handle stored here as its first argument, and the handle is a single static, so setting it
 * redirects every caller at once. Flag getters and setters and cache commands cross directly,
 * while the array calls go through private externs and public wrappers.
 */
using System;
using System.Runtime.InteropServices;
using static System.Runtime.InteropServices.UnmanagedType;

[module: DefaultCharSet(CharSet.Unicode)]

namespace FPMXlClientCli
{
   /// <summary>
   /// Bridge to the native data client: keeps the native facade handed to ManagedFacade.Initialize,
   /// shared by every ManagedFacade, and reaches the client through the exports of the FPMXlClient
   /// library, each taking that facade first. Bools cross as one byte, strings as UTF-16.
   /// </summary>
   public static class CliCppWrapper
   {
      const string Native = "FPMXlClient";

      /// <summary>
      /// Zero until set; the exports receive whatever is stored, including zero after a reset.
      /// </summary>
      static IntPtr nativeFacade;

      public static IntPtr getNativeFacade ()
      {
         return nativeFacade;
      }

      public static void setNativeFacade ( IntPtr facade )
      {
         nativeFacade = facade;
      }

      /// <summary>
      /// One cell of a two-dimensional array as it crosses the boundary, the array's cells going in
      /// row order.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      struct Cell
      {
         public int Type;       // 0 empty, 1 number, 2 text, 3 boolean
         public double Number;  // the number, or 1 and 0 for a boolean
         public string Text;
      }

      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getIgnoreComments ( IntPtr facade );
      [DllImport(Native)] public static extern void setIgnoreComments ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getCommentFunctionCalled ( IntPtr facade );
      [DllImport(Native)] public static extern void setCommentFunctionCalled ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getCommentSendFunctionCalled ( IntPtr facade );
      [DllImport(Native)] public static extern void setCommentSendFunctionCalled ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getGatherCommentsToSubmit ( IntPtr facade );
      [DllImport(Native)] public static extern void setGatherCommentsToSubmit ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getStopCachingSaveComments ( IntPtr facade );
      [DllImport(Native)] public static extern void setStopCachingSaveComments ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getIgnoreData ( IntPtr facade );
      [DllImport(Native)] public static extern void setIgnoreData ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getDataFunctionCalled ( IntPtr facade );
      [DllImport(Native)] public static extern void setDataFunctionCalled ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getDataSendFunctionCalled ( IntPtr facade );
      [DllImport(Native)] public static extern void setDataSendFunctionCalled ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getGatherDataToSubmit ( IntPtr facade );
      [DllImport(Native)] public static extern void setGatherDataToSubmit ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getGatherConnections ( IntPtr facade );
      [DllImport(Native)] public static extern void setGatherConnections ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getCacheDeactivated ( IntPtr facade );
      [DllImport(Native)] public static extern void setCacheDeactivated ( IntPtr facade, [MarshalAs(U1)] bool value );
      [DllImport(Native)] [return: MarshalAs(U1)] public static extern bool getStoreEPMOlapMemberIDs ( IntPtr facade );
      [DllImport(Native)] public static extern void setStoreEPMOlapMemberIDs ( IntPtr facade, [MarshalAs(U1)] bool value );

      [DllImport(Native)] public static extern void clearIDMap ( IntPtr facade );
      [DllImport(Native)] public static extern void beginPopulatingCache ( IntPtr facade, [MarshalAs(U1)] bool clearCache, string activeSheetName );
      [DllImport(Native)] public static extern void endPopulatingCache ( IntPtr facade );
      [DllImport(Native)] public static extern void clearCache ( IntPtr facade );
      [DllImport(Native)] public static extern void clearEVPROCache ( IntPtr facade );
      [DllImport(Native)] public static extern void clearEVPROCacheForSpecificConnection ( IntPtr facade, string connectionString );
      /// <summary>
      /// nbRef tells the native side how many of the references to read; the array's own length is
      /// not passed.
      /// </summary>
      [DllImport(Native)] public static extern int epmSelectRange ( IntPtr facade, int nbRef, string [] references );
      /// <summary>
      /// paramDescs crosses as an array of UTF-16 string pointers, with null entries as null
      /// pointers, and no count goes with it.
      /// </summary>
      [DllImport(Native)] public static extern int registerEPMXllFn ( IntPtr facade, string fnName, string signature, string @params,
         string category, string fnDesc, string [] paramDescs );

      /// <summary>
      /// cells holds rows * cols entries in row order; the result is the number of rows stored.
      /// </summary>
      [DllImport(Native)] static extern int updateCache ( IntPtr facade, int rows, int cols, Cell [] cells );
      /// <summary>
      /// Returns a pointer to rows * cols cells owned by the native facade; rows and cols give the
      /// shape of the result.
      /// </summary>
      [DllImport(Native)] static extern IntPtr getBlockInfos ( IntPtr facade, string [] funcNames, int count, out int rows, out int cols );
      [DllImport(Native)] static extern IntPtr getBlock ( IntPtr facade, string function, string sheetName, string connName, out int rows, out int cols );
      [DllImport(Native)] static extern IntPtr getConnectionsName ( IntPtr facade, out int rows, out int cols );

      /// <summary>
      /// Sends the values in row order, whatever the array's lower bounds, as a range's values can
      /// come 1-based.
      /// </summary>
      public static int updateCache ( IntPtr facade, object [,] values )
      {
         // Length counts the elements of both dimensions, so a 2 by 5 array gives ten cells.
         Cell [] cells = new Cell [values.Length];
         int i = 0;
         // foreach over a multidimensional array runs the last index fastest from the lower
         // bounds, which gives row order for 0-based and 1-based arrays alike.
         foreach (object value in values)
         {
            cells[i++] = value switch
            {
               null => new Cell (),
               string text => new Cell { Type = 2, Text = text },
               bool boolean => new Cell { Type = 3, Number = boolean ? 1 : 0 },
               _ => new Cell { Type = 1, Number = Convert.ToDouble (value) },
            };
         }
         return updateCache (facade, values.GetLength (0), values.GetLength (1), cells);
      }

      public static string [,] getBlockInfos ( IntPtr facade, string [] funcNames )
      {
         // The buffer is copied before this method returns, so no other native call comes between
         // getting it and reading it.
         return copy<string> (getBlockInfos (facade, funcNames, funcNames.Length, out int rows, out int cols), rows, cols);
      }

      public static object [,] getBlock ( IntPtr facade, string function, string sheetName, string connName )
      {
         return copy<object> (getBlock (facade, function, sheetName, connName, out int rows, out int cols), rows, cols);
      }

      public static object [,] getConnectionsName ( IntPtr facade )
      {
         return copy<object> (getConnectionsName (facade, out int rows, out int cols), rows, cols);
      }

      /// <summary>
      /// Copies cells that stay the native facade's until its next call into a new array.
      /// </summary>
      static T [,] copy<T> ( IntPtr cells, int rows, int cols )
      {
         // A rows or cols of zero gives an empty array, and the loop runs no times.
         T [,] values = new T [rows, cols];
         for (int i = 0; i < rows * cols; i++)
         {
            // Cells sit back to back, so cell i starts i struct sizes past the buffer's start.
            Cell cell = Marshal.PtrToStructure<Cell> (cells + i * Marshal.SizeOf<Cell> ());
            // Booleans come back from the number field, and any non-zero value reads as true; type
            // 0 and unknown codes read as null.
            object value = cell.Type switch { 1 => cell.Number, 2 => cell.Text, 3 => cell.Number != 0, _ => null };
            // Flat index i maps to row i / cols and column i % cols: with 3 columns, i = 4 lands
            // at row 1, column 1. For string results the cast succeeds only for text and empty
            // cells; a number cell would throw InvalidCastException.
            values[i / cols, i % cols] = (T)value;
         }
         return values;
      }
   }
}

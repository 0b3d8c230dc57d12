/*
 * Holds the commands of one command bar on top of `CollectionBase`. Commands are tied to the
 * collection through `SetOwner`: they are attached when inserted, and detached and disposed when
 * removed or cleared. `SetCommandBar` stores the bar that the commands reach through
 * `Owner.CommandBar` when placing their windows. The bulk operations `Show`, `Hide`,
 * `UpdateWindowsPositions` and `BringToFront` forward to each command in order, and each reasserts
 * ownership first.
 */
using System;
using System.Collections;

namespace SysLib.Forms {
   public class MenuCommandCollection : CollectionBase {
      public MenuCommandCollection() {
      }

      ~MenuCommandCollection() {
         _commandBar = null;
      }

      private MenuCommandBar _commandBar;

      internal void SetCommandBar(MenuCommandBar value) {
         _commandBar = value;
      }

      internal MenuCommandBar CommandBar {
         get {
            return _commandBar;
         }
      }

      /// <summary>
      /// Any `MenuCommand` gets this collection as its owner before it is inserted.
      /// </summary>
      protected override void OnInsert(int index, object value) {
         MenuCommand command = value as MenuCommand;
         if (command != null) {
            command.SetOwner(this);
         }
         //
         base.OnInsert(index, value);
      }

      /// <summary>
      /// Removing a command both detaches and disposes it, so a removed instance should not be
      /// reused.
      /// </summary>
      protected override void OnRemove(int index, object value) {
         MenuCommand command = value as MenuCommand;
         if (command != null) {
            command.SetOwner(null);
            command.Dispose();
         }
         //
         base.OnRemove(index, value);
      }

      /// <summary>
      /// An exception from one command is swallowed so the rest are still detached and disposed
      /// before the list is emptied.
      /// </summary>
      protected override void OnClear() {
         foreach (MenuCommand command in List) {
            try {
               command.SetOwner(null);
               command.Dispose();
            }
            catch {
            }
         }
         base.OnClear();
      }

      /// <summary>
      /// Returns -1 for null and for an instance already present, which keeps every command in the
      /// list only once. Otherwise it returns the new index.
      /// </summary>
      public int Add(MenuCommand value) {
         if (value == null) {
            return -1;
         }

         if (InnerList.Contains(value)) {
            return -1;
         }
         return List.Add(value);
      }

      /// <summary>
      /// Adds the commands one by one through `Add`, so nulls and duplicates inside the array are
      /// skipped silently.
      /// </summary>
      public void AddRange(MenuCommand[] values) {
         if (values == null || values.Length <= 0) {
            return;
         }

         foreach (MenuCommand command in values) {
            Add(command);
         }
      }

      /// <summary>
      /// Does nothing for null or an absent command. `List.Remove` goes through `OnRemove`, which
      /// disposes the command.
      /// </summary>
      public void Remove(MenuCommand value) {
         if (value == null) {
            return;
         }

         if (!InnerList.Contains(value)) {
            return;
         }

         List.Remove(value);
      }

      public int IndexOf(MenuCommand value) {
         if (value == null) {
            return -1;
         }
         return List.IndexOf(value);
      }

      public bool Contains(MenuCommand value) {
         if (value == null) {
            return false;
         }
         return List.Contains(value);
      }

      public MenuCommand this[int index] {
         get {
            return ((MenuCommand)(List[index]));
         }
      }

      /// <summary>
      /// Each command's owner is set again before the call, in case it was cleared.
      /// </summary>
      public void Show() {
         foreach (MenuCommand command in List) {
            command.SetOwner(this);
            command.Show();
         }
      }

      public void Hide() {
         foreach (MenuCommand command in List) {
            command.SetOwner(this);
            command.Hide();
         }
      }

      internal void UpdateWindowsPositions() {
         foreach (MenuCommand command in List) {
            command.SetOwner(this);
            command.UpdateWindowPositionInternal();
         }
      }

      internal void BringToFront() {
         foreach (MenuCommand command in List) {
            command.SetOwner(this);
            command.BringToFront();
         }
      }
   }

}

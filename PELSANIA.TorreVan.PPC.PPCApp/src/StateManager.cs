using System;
using System.Collections;
using System.Windows.Forms;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// The stack of screens opened through UIUtil.LoadForm; a screen leaves it when it closes.
	/// </summary>
	public class StateManager
	{
		private static Stack stkForms = new Stack();

		private StateManager()
		{
		}

		//Add the form to the stack
		public static void CollectForm(Form frm)
		{
			if (frm == null)
				return;
			stkForms.Push(frm);
			frm.Closed += new EventHandler(Form_Closed);
		}

		private static void Form_Closed(object sender, EventArgs e)
		{
			Stack stkKeep = new Stack();
			while (stkForms.Count > 0)
			{
				object objForm = stkForms.Pop();
				if (objForm != sender)
					stkKeep.Push(objForm);
			}
			while (stkKeep.Count > 0)
				stkForms.Push(stkKeep.Pop());
		}
	}
}

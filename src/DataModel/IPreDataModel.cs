/*
 * Pre-account setup: collects a name and civilization choice, exposes the hero list, and then
 * creates the account through CreateAccount with a completion callback.
 */
using System;
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
	public interface IPreDataModel
	{
	    void SetName(string name);
        /// <summary>
        /// When getAll is true, the full initial civilization list is requested.
        /// </summary>
        IList<ICivilization> GetInitCivilizationList(bool getAll);
        void SelectCivilization(CivilizationType type);
        IList<IHero> HeroList { get; }
        void CreateAccount(Action callback);
	}
}

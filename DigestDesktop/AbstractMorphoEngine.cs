/*
 * Declares the contract for engines that reduce a word form to a base form, a creator that builds
 * engines and lists their options (culture, lemmatizing support), and a default multi-result
 * lookup.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Ralrilor.Digest
{
    public class MorphoEngineOptions
    {
        public MorphoEngineOptions(CultureInfo cultureInfo, bool canLemmatize)
        {
            CultureInfo = cultureInfo;
            CanLemmatize = canLemmatize;
        }

        public readonly CultureInfo CultureInfo;
        public readonly bool CanLemmatize;
    }

    public abstract class MorphoEngineCreator
    {
        public abstract IEnumerable<AbstractMorphoEngine> CreateAllEngines();
        public abstract IEnumerable<MorphoEngineOptions> EnumEngines();
    }

    public abstract class AbstractMorphoEngine
    {
        public abstract string GetBaseForm(string wholeForm);

        /// <summary>
        /// Defaults to a one-element array holding GetBaseForm's result; an override can return
        /// several candidates.
        /// </summary>
        public virtual string[] GetBaseForms(string wholeForm)
        {
            return new[] { GetBaseForm(wholeForm) };
        }
    }
}

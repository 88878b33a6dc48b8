/*
 * Unity component that builds a small model graph when the scene starts. It creates one
 * IAnotherExample and one IExample through injected factories and links them. It then changes the
 * IExample every half second, ten times, before disposing it. Start is a coroutine, so Unity runs
 * each loop step on a later frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Examples.AnotherExample;
using Ralvevik.MVRP.Examples.Example.Generated;
using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Examples.Example
{
    public class ExampleController : MonoBehaviour
    {
        private IModelFactory<IExample> _factory;
        private AnotherExampleFactory _otherFactory;

        
        [Inject]
        private void Init(
            IModelFactory<IExample> factory,
            AnotherExampleFactory otherFactory)
        {
            // Checks each injected dependency as it is stored.
            _factory = factory.AssertNotNull();
            _otherFactory = otherFactory.AssertNotNull();
        }
        
        private IEnumerator Start()
        {
            // The arguments fill, in order, the string, ICommand, ICommand<IExample> and double
            // factory parameters.
            IAnotherExample anotherExample = _otherFactory.Create(null, null, null, 0d);
            anotherExample.Text = "Dupa bobra";
            anotherExample.Numbers = new List<int>
            {
                2, 4, 8, 16, 33
            };
            
            IExample model = _factory.Create();
            anotherExample.Reference = model;
            anotherExample.RefList.Add(model);
            anotherExample.RefList.Add(null);

            for (int i = 0; i < 10; i++)
            {
                // Each pass sets Text to the counter and appends it to Numbers. On the fourth pass
                // (i = 3), Text becomes "3" and the concatenated numbers are "0123".
                model.Text = i.ToString();
                model.Numbers.Add(i);

                yield return new WaitForSeconds(0.5f);
            }

            model.Dispose();
        }
    }
}

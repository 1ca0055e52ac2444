// Stand-in for the host framework's kernel: a domain id and the elements the host registers under paths.
using System.Collections.Generic;

namespace ArchitectureLayer.Architecture
{
    public interface IKernel
    {
        ElementsProvider ElementsProvider { get; }
        string DomainId { get; }
    }

    public class Kernel : IKernel
    {
        public Kernel(string domainId)
        {
            DomainId = domainId;
            ElementsProvider = new ElementsProvider();
        }

        public ElementsProvider ElementsProvider { get; private set; }
        public string DomainId { get; private set; }
    }

    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public void Add(string path, object element)
        {
            elements[path] = element;
        }

        public T GetElement<T>(string path) where T : class
        {
            object element;
            elements.TryGetValue(path, out element);
            return element as T;
        }
    }
}

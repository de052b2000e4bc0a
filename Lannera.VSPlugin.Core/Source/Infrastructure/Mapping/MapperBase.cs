using Lannera.VSPlugin.Core.Contracts.Infrastructure;

namespace Lannera.VSPlugin.Core.Source.Infrastructure.Mapping
{
    public abstract class MapperBase<TInput, TOutput> : IMapper<TInput, TOutput>
        where TOutput : new()
    {
        public TOutput Map(TInput input)
        {
            var output = new TOutput();
            MapTo(input, output);
            return output;
        }

        public abstract void MapTo(TInput input, TOutput output);
    }
}

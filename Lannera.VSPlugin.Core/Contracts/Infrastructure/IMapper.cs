/*
 * Mapping contracts for one, two or three inputs. Map returns an output, while MapTo writes into
 * an output the caller supplies. The inputs are contravariant (in), so a mapper declared for a
 * base input type can be assigned where a derived input type is expected.
 */
namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface IMapper<in TInput, TOutput>
    {
        TOutput Map(TInput input);

        void MapTo(TInput input, TOutput output);
    }

    public interface IMapper<in TInput1, in TInput2, TOutput>
    {
        TOutput Map(TInput1 input1, TInput2 input2);

        void MapTo(TInput1 input1, TInput2 input2, TOutput output);
    }

    public interface IMapper<in TInput1, in TInput2, in TInput3, TOutput>
    {
        TOutput Map(TInput1 input1, TInput2 input2, TInput3 input3);

        void MapTo(TInput1 input1, TInput2 input2, TInput3 input3, TOutput output);
    }
}

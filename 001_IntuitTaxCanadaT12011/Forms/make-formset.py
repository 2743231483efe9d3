#!/usr/bin/env python3
"""Writes a module's plain form set (<year>T1.GRS, English) and French language set (<year>T1.frc_res) into its
Forms folder from the generated ids in its src/Client/T1<year>Main.cs. Run it again whenever those ids change:
    make-formset.py [module folder]        (default: this script's module, 001_IntuitTaxCanadaT12011)

Format (read by the engine stand-in's TGPLanguageSet.OpenResource): one "<id><TAB><text>" line per string id,
"signature<TAB><id>" for the French set,
"@combination<TAB><id><TAB><group ids>" for the groups of a multi-copy form that are copied together (the business
statements the family file couples: the form's groups, in the order T12011Client.CreateGroups makes them; a foreign
country's credit forms T1FTC, T2209 and T2036),
"@enum<TAB><group id>.<index><TAB><choice>|<choice>..." for an enumerated field the code looks up (the province of
the e-file record, T1EFILE B[20], whose choices follow T1Province), "@form<TAB><form id><TAB><unique name>" for each
form id (fm<year>Schedule1 -> Schedule1, fm<year>T1ADJ -> T1ADJ, fmInvoice -> Invoice: the name
GetFormIDFromUniqueName finds it by). The plainest texts: each id's name in words (mstCarryForward ->
"Carry forward"), a text the code formats with a figure ending in its placeholder; the French set carries the French texts below and takes the others from the English set."""
import os, re, sys

MODULE = os.path.abspath(sys.argv[1] if len(sys.argv) > 1 else os.path.join(os.path.dirname(__file__), '..'))
YEAR = re.search(r'T1(\d{4})$', MODULE).group(1)
HERE = os.path.join(MODULE, 'Forms')
MAIN = os.path.join(MODULE, 'src', 'Client', 'T1%sMain.cs' % YEAR)
FRENCH = {  # the texts the module start shows (audit and form tabs)
    'mstSummary': 'Sommaire', 'mstWarnings': 'Avertissements', 'mstNotices': 'Avis', 'mstSignOffs': 'Approbations',
    'mstIssues': 'Questions', 'mstOverrides': 'Substitutions', 'mstMemos': 'Notes', 'mstEFILE': 'TED',
    'mstEDI': 'EDI', 'mstCarryForwards': 'Reports', 'mstTapes': 'Bandes', 'mstVariance': 'Écarts',
    'mstPersonalInfo': 'Renseignements personnels', 'mstT1Jacket': 'Formulaire T1', 'mstT1Schedules': 'Annexes T1',
    'mstInvoice': 'Facture', 'mstAnd': ' et ',
}

CODES = {  # the descriptions of the code lists in T1<year>Attachments (farming codes of the public T2042 list,
    # string 60000 + code; Canadian financial institution numbers, string 80000 + number)
    69371: 'Wheat', 69372: 'Oats', 69373: 'Barley', 69662: 'Fertilizers and lime',
    69663: 'Pesticides (herbicide, insecticide, fungicide)', 69664: 'Seeds and plants',
    80001: 'Bank of Montreal', 80002: 'Bank of Nova Scotia', 80003: 'Royal Bank of Canada',
    80004: 'Toronto-Dominion Bank', 80006: 'National Bank of Canada', 80010: 'Canadian Imperial Bank of Commerce',
    80815: 'Caisses Desjardins du Québec',
}


def words(name):
    if re.match(r'msl\d+$', name):  # a fixed T1 line's description (FixedLines.msl101 -> "Line 101")
        return 'Line ' + name[3:]
    name = re.sub(r'^(mst|mt|ad|fm)', '', name)
    parts = re.findall(r'[A-Z0-9]+(?=[A-Z][a-z]|$|_)|[A-Z]?[a-z]+|[A-Z0-9]+|[0-9]+', name.replace('_', ' _ '))
    text = ' '.join(p if p.isupper() or p[0].isdigit() else p.lower() for p in parts if p != '_')
    return text[:1].upper() + text[1:]


ids = re.findall(r'public const int (\w+) = (\d+);', open(MAIN, encoding='utf-8').read())
signature = dict(ids)['signature_%sT1_French' % YEAR]
texts = {'mstAnd': ' and '}
# The texts the code formats (string.Format) with one figure: the tax plan graph's slice labels and its fly-over hint.
for name in ('mstPlanAfterTax', 'mstPlanFederalTax', 'mstPlanProvincialTax', 'mstPlanOtherPayable', 'mstPlanMarginalRate'):
    texts[name] = words(name) + ' {0:N2}'
# The texts the code formats with an argument: the amount, version or name goes where the code puts it.
texts.update({'mstOptimizeTransferPension': 'Optimize: transfer {0:C} of pension', 'mstOptimizeRetirementIncomeTransfer':
              'Optimize: transfer {0:C} of retirement income', 'mstAdjustCaption': 'Adjust from {0}',
              'mstAdjustHint': 'Adjustment request from the version {0}', 'mstDependantReturn': 'Dependant return of {0}',
              'mstT1032OptGraphFlyOver': 'Total payable {0} if {1} of pension is split'})
# Ids named after other programs (the carry-forward of their returns) read as plain words, without those names.
VENDOR = re.compile(r'^mst(QuickTax|TaxPrep(?!aration)|Taxprep)')
with open(os.path.join(HERE, '%sT1.GRS' % YEAR), 'w', encoding='utf-8', newline='\n') as grs:
    grs.write('# %s T1 form set (English): <id><TAB><text>, ids from T1%sMain; written by make-formset.py\n' % (YEAR, YEAR))
    for name, value in ids:
        if not name.startswith(('fm', 'signature')):
            grs.write('%s\t%s\n' % (value, texts.get(name, words(VENDOR.sub('mstOtherProgram', name)))))
    for value, text in CODES.items():
        grs.write('%d\t%s\n' % (value, text))
    groups = re.findall(r'new (T\w+)\(\s*this,\s*"(\w+)"', open(os.path.join(MODULE, 'src', 'Client', 'T1%sClient.cs' % YEAR), encoding='utf-8').read())
    for form in ('T776', 'T2042', 'T2121', 'T2125', 'T1164'):
        ids_ = [i for i, (kind, name) in enumerate(groups) if kind.startswith('TMulti') and name.startswith(form)]
        grs.write('@combination\t%d\t%s\n' % (ids_[0], ' '.join(map(str, ids_))))
    # A foreign country's credit forms: T1FTC with its federal T2209 and provincial T2036, copied by the same index.
    ids_ = [i for i, (kind, name) in enumerate(groups) if name in ('T1FTC', 'T2209', 'T2036')]
    grs.write('@combination\t%d\t%s\n' % (ids_[0], ' '.join(map(str, ids_))))
    provinces = ['Not applicable', 'British Columbia', 'Alberta', 'Saskatchewan', 'Manitoba', 'Ontario', 'Quebec',
                 'New Brunswick', 'Nova Scotia', 'Prince Edward Island', 'Newfoundland and Labrador', 'Yukon',
                 'Northwest Territories', 'Non-resident', 'Deemed resident', 'Non-resident (section 216)',
                 'Non-resident (section 217)', 'Nunavut']
    grs.write('@enum\t%d.20\t%s\n' % ([name for kind, name in groups].index('T1EFILE'), '|'.join(provinces)))
    for name, value in ids:
        if name.startswith('fm'):
            grs.write('@form\t%s\t%s\n' % (value, re.sub(r'^fm(%s)?' % YEAR, '', name)))
with open(os.path.join(HERE, '%sT1.frc_res' % YEAR), 'w', encoding='utf-8', newline='\n') as frc:
    frc.write('# %s T1 French language set: <id><TAB><text>; written by make-formset.py\n' % YEAR)
    frc.write('signature\t%s\n' % signature)
    for name, value in ids:
        if name in FRENCH:
            frc.write('%s\t%s\n' % (value, FRENCH[name]))
